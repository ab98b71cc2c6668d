/*
 * Keeps the result of a finished dungeon run in memory and mirrors it to a DungeonResultStorage.
 * Save builds a DungeonResultData stamped with the current data version, attaches the master
 * repository and writes it. OverwriteResultType changes only the type of a result already held,
 * and Resume reloads the held result from storage. ResultData stays null until Save or Resume,
 * which IsInterrupted reports, and CreateReplayManager reads it without a null check, so one of
 * those must run first. Validate reads storage on its own and checks only that it can be read and
 * its version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Storages;

namespace InGame
{
	public class DungeonResultManager
	{
		/// <summary>
		/// Written into every saved result; Validate reports VersionDifference for a stored result
		/// carrying any other value.
		/// </summary>
		private const int DataVersion = 18;
		private BrateVo.DotRike.MasterRepository _masterRepository;

		public DungeonResultManager(DungeonResultStorage dungeonResultStorage, BrateVo.DotRike.MasterRepository masterRepository)
		{
			ResultStorage = dungeonResultStorage;
			_masterRepository = masterRepository;
			ResultData = null;
		}

		private DungeonResultStorage ResultStorage { get; set; }

		public DungeonResultData ResultData { get; private set; }

		/// <summary>
		/// True after construction or Delete and before Save or Resume.
		/// </summary>
		public bool IsInterrupted { get { return ResultData == null; } }

		public void Save(
			DungeonResultType resultType,
			int dungeonId,
			int dungeonTurnCount,
			int floorTurnCount,
			int floorNumber,
			int elapsedTime,
			int[] lapRecordsSeconds,
			bool isStartFromCheckpoint,
			string resultOutlineMessage,
            IEnumerable<Item> usedItems,
            int playerCharacterMasterId,
			PlayerInterruptionData playerInterruptionData,
			DungeonReplayData replayData,
			GalleryAchievement[] galleryAchievements,
			int initialItemIdCounter)
		{
			ResultData = new DungeonResultData(
				DataVersion,
				resultType,
				dungeonId,
				dungeonTurnCount,
				floorTurnCount,
				floorNumber,
				elapsedTime,
				lapRecordsSeconds,
				isStartFromCheckpoint,
				resultOutlineMessage,
				usedItems.ToArray(),
				playerCharacterMasterId,
				playerInterruptionData,
				galleryAchievements,
				initialItemIdCounter,
				replayData);
			// Resume repeats this step for data read back from storage.
			ResultData.SetRepository(_masterRepository);
			ResultStorage.Save(ResultData);
		}

		public void OverwriteResultType(DungeonResultType resultType)
		{
			// With no held result the call does nothing and nothing is written.
			if(ResultData != null)
			{
				ResultData.ResultType = resultType;
				ResultStorage.Save(ResultData);
			}
		}

		public ReplayManager CreateReplayManager(int replayTurns)
		{
			// Dereferences ResultData, which is null before Save or Resume and after Delete.
			var primary = ReplayBuffer.From(ResultData.DungeonReplayData);
			return new ReplayManager(replayTurns, primary);
		}

        public void Resume()
        {
            // No version check here; Validate can be called first to find missing or outdated
            // data.
            ResultData = ResultStorage.Read();
            ResultData.SetRepository(_masterRepository);
        }

        public bool Exists()
        {
            return ResultStorage.Exists();
        }

        public void Delete()
        {
            ResultData = null;
            ResultStorage.Delete();
        }

        public ValidateResultType Validate()
        {
            // Any exception from Read is reported as Error instead of being thrown.
            try
            {
                var dungeonResultData = ResultStorage.Read();
                if (dungeonResultData.Version != DataVersion)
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

    }
}
