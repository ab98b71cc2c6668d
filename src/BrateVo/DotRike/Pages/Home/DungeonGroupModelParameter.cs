/*
 * Carries what is needed to start a dungeon group from home. Each constructor sets the ExecMode
 * plus only the values that mode uses. A normal run sets the dungeon, character, floor and level;
 * a replay sets an adventure result; a JSON replay sets the JSON string; the remaining modes set
 * nothing else.
 */
using BrateVo.DotRike.Pages.Dungeon;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ホームからダンジョンへ移るときの指定。HomeNavigator が ExecMode に応じて DungeonGroupModel を作ります。
	/// </summary>
	public class DungeonGroupModelParameter
	{
		/// <summary>選んだダンジョンを、選んだキャラクター、階、レベルで始めます。</summary>
		public DungeonGroupModelParameter(int dungeonMasterId, int characterMasterId, int selectedFloorNumber, int playerLevel)
		{
			// Only the normal-run constructor sets the four numbers; the other constructors leave
			// them at 0.
			ExecMode = DungeonGroupModel.ExecMode.Dungeon;
			DungeonMasterId = dungeonMasterId;
			CharacterMasterId = characterMasterId;
			SelectedFloorNumber = selectedFloorNumber;
			PlayerLevel = playerLevel;
		}

		/// <summary>冒険の記録をリプレイします。</summary>
		public DungeonGroupModelParameter(AdventureResult adventureResult)
		{
			ExecMode = DungeonGroupModel.ExecMode.DungeonReplay;
			AdventureResult = adventureResult;
		}

		/// <summary>JSON のリプレイデータをリプレイします。</summary>
		public DungeonGroupModelParameter(string dungeonReplayDataJson)
		{
			ExecMode = DungeonGroupModel.ExecMode.DungeonReplayFromJson;
			DungeonReplayDataJson = dungeonReplayDataJson;
		}

		/// <summary>オープニングやエンディングなど、指定のいらない実行です。</summary>
		public DungeonGroupModelParameter(DungeonGroupModel.ExecMode execMode)
		{
			// Nothing but the mode is set, so the numbers stay 0 and AdventureResult and
			// DungeonReplayDataJson stay null.
			ExecMode = execMode;
		}

		public DungeonGroupModel.ExecMode ExecMode { get; }

		public int DungeonMasterId { get; }

		public int CharacterMasterId { get; }

		public int SelectedFloorNumber { get; }

		public int PlayerLevel { get; }

		public AdventureResult AdventureResult { get; }

		public string DungeonReplayDataJson { get; }
	}
}
