/*
 * Carries the menu type that a dungeon menu dialog closes with.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// ダンジョンメニューで選ばれた項目です。
	/// </summary>
	public class DungeonMenuDialogResult
	{
		public DungeonMenuDialogResult(DungeonMenuType type)
		{
			Type = type;
		}

		/// <summary>選ばれた項目の種類。</summary>
		public DungeonMenuType Type { get; private set; }
	}
}
