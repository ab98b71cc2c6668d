/*
 * Builds the read-only data the result detail dialog binds to, from an AdventureResult and the
 * dungeon state. The base constructor derives the one-time flag, the starting floor and the
 * character's initial pose; the derived class adds only the protect button switch. Protection
 * changes and replay validation go through the DungeonModel kept from construction.
 */
using System;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike
{
	public class AdventureResultDetailDialogModel : AdventureResultDetailDialogModelBase
	{
		public AdventureResultDetailDialogModel(MasterRepository masters, AdventureResult result, DungeonModel dungeonModel, bool protectButtonEnabled) : base(masters, result, dungeonModel)
		{
			ProtectButtonEnabled = protectButtonEnabled;
		}

		public bool ProtectButtonEnabled { get; private set; }
	}

	public class AdventureResultDetailDialogModelBase : BindableBase
	{
		public AdventureResultDetailDialogModelBase(MasterRepository masters, AdventureResult result, DungeonModel dungeonModel)
		{
			AdventureResult = result;
			DungeonModel = dungeonModel;
			IsOneTimeDungeon = result.DungeonMaster.IsOneTime;

			// 1. チェックポイントを使っていない場合、StartFloor = 1とする
			// 2. チェックポイントを使った場合、StartFloorをチェックポイントのフロアとする
			StartFloor = 1;
			Checkpoint checkpoint;
			// Both conditions must hold. TryStartFromCheckpoint is evaluated first and supplies
			// the floor, but a result that did not start from the checkpoint keeps 1. For example,
			// a checkpoint on floor 10 with IsStartFromCheckpoint false gives StartFloor 1.
			if (dungeonModel.TryStartFromCheckpoint (result.DungeonMasterId, out checkpoint) && result.IsStartFromCheckpoint)
			{
				// 2. チェックポイントを使った場合
				StartFloor = checkpoint.FloorNumber;
			}
			RenderCharacterViewModel.InitialRenderCharacterState characterRenderState;
			// A clear shows the joy pose, a defeat the death animation, and any other result type
			// no pose.
			switch (result.ResultType) {
			case DungeonResultType.Clear:
				characterRenderState = RenderCharacterViewModel.InitialRenderCharacterState.Joy;
				break;
			case DungeonResultType.Defeat:
				characterRenderState = RenderCharacterViewModel.InitialRenderCharacterState.Die;
				break;
			default:
				characterRenderState = RenderCharacterViewModel.InitialRenderCharacterState.None;
				break;
			}
			CharacterRenderViewModel = new RenderCharacterViewModel (result.CharacterMasterId, masters, result.Weapon, result.Shield, characterRenderState);
		}

		public AdventureResult AdventureResult { get; private set; }

		public bool IsOneTimeDungeon { get; private set; }

		public int StartFloor { get; private set; }

		DungeonModel DungeonModel { get; set; }

		public string DeathReason {
			get {
				// Skips the first line. For "A\nB", IndexOf gives 1, so the text from index 2,
				// "B", is returned. With no newline IndexOf gives -1, the offset is 0, and the
				// whole text is returned.
				var offSet = AdventureResult.ResultContent.IndexOf ('\n') + 1;
				return AdventureResult.ResultContent.Substring (offSet);
			}
		}

		public RenderCharacterViewModel CharacterRenderViewModel { get; private set; }

		public bool TrySetProtect(bool isProtected)
		{
			// The in-memory flag is updated only after storage, keyed by the result's Date,
			// accepts the change.
			if (DungeonModel.RankingStorage.TrySetProtect (AdventureResult.Date, isProtected)) {
				AdventureResult.IsProtected = isProtected;
				return true;
			}

			return false;
		}

		public ReplayDataFileValidationResult ValidateAdventureResult()
		{
			return ReplayDataFileValidationChecker.Validate (this.AdventureResult, this.DungeonModel);
		}
	}
}
