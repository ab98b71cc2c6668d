/*
 * Saves and restores a suspended dungeon run through two storages, one for game state and one for
 * replay buffers. Save writes to both only while the given replay manager is recording, and Delete
 * clears both together. CreateReplayManager rebuilds a ReplayManager from the stored primary,
 * secondary and boss-death buffers. Validate checks stored or deserialized data for its required
 * parts and a matching version.
 */
using System;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Storages;

namespace InGame
{
	public class InterruptionManager
	{
		private DungeonInterruptionStorage _interruptionStorage;
		private DungeonReplayInterruptionStorage _replayInterruptionStorage;

		public InterruptionManager(DungeonInterruptionStorage interruptionStorage, DungeonReplayInterruptionStorage replayInterruptionStorage)
		{
			_interruptionStorage = interruptionStorage;
			_replayInterruptionStorage = replayInterruptionStorage;
		}

		public ReplayManager CreateReplayManager()
		{
			var data = _replayInterruptionStorage.Read();
			// Uses the Read result without a check, so replay interruption data must already
			// exist.
			return new ReplayManager(data.ReplayTurns, ReplayBuffer.From(data.Primary), ReplayBuffer.From(data.Secondary), ReplayBuffer.From(data.BossDeath), true);
		}

		public void Save(DungeonInterruptionData interruptionData, ReplayManager replayManager)
		{
			// When not recording nothing is written, and any data saved earlier stays in place.
			if(replayManager.IsRecording)
			{
				_interruptionStorage.Save(interruptionData);
				replayManager.SaveForInterruption(_replayInterruptionStorage);
			}
		}

		/// <summary>
		/// Writes game state only, without replay data.
		/// </summary>
		public void Debug_Save(DungeonInterruptionData dungeonData)
		{
			_interruptionStorage.Save(dungeonData);
		}

		public DungeonInterruptionData Read()
		{
			return _interruptionStorage.Read();
		}

		public bool Exists()
		{
			return _interruptionStorage.Exists();
		}

		public void Delete()
		{
			_interruptionStorage.Delete();
			_replayInterruptionStorage.Delete();
		}

		public ValidateResultType Validate()
		{
			// Read runs outside the try block in Validate(data), so an exception from reading is
			// thrown here instead of being returned as Error.
			var dungeonInterruptionData = Read();
			return Validate(dungeonInterruptionData);
		}

		public ValidateResultType Deserialize(string json, out DungeonInterruptionData data)
		{
			data = _interruptionStorage.Deserialize(json);
			return Validate(data);
		}

        public DebugDungeonInterruptionData Debug_Deserialize(string json)
        {
            return _interruptionStorage.Debug_Deserialize(json);
        }

		public ValidateResultType Validate(DungeonInterruptionData data)
		{
			try
			{
				// Missing player or random state gives Error even when the version matches; null
				// data throws inside the try and also gives Error.
				if( data.PlayerInterruptionData == null ||
				    data.GameLogicRandomState == null )
				{
					return ValidateResultType.Error;
				}

				if(data.Version != DataVersion)
				{
					return ValidateResultType.VersionDifference;
				}
				return ValidateResultType.Success;
			}
			catch (Exception)
			{
				return ValidateResultType.Error;
			}
		}

		/// <summary>
		/// Same value as the result data version in DungeonResultManager.
		/// </summary>
		private const int DataVersion = 18;
	}
}
