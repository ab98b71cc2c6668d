/*
 * Holds an action type and the label for one dialog button; both values are fixed at construction.
 */
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// アイテム操作ダイアログのボタン一つ: 押すとダイアログがその操作の種類で閉じます。
	/// </summary>
	public class DungeonItemOperation
	{
		public DungeonItemOperation(ItemActionType type, string label)
		{
			Type = type;
			Label = label;
		}

		public ItemActionType Type { get; private set; }

		public string Label { get; private set; }
	}
}
