/*
 * Pairs a display label with the setting type the dialog acts on when the entry is clicked;
 * neither value changes after construction.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonSettingContentModel
		: BindableBase
	{
		public DungeonSettingContentModel( string label, DungeonSettingType type )
		{
			Label = label;
			SettingType = type;
		}

		/// <summary>
		/// ラベル。
		/// </summary>
		public string Label { get; private set; }

		/// <summary>
		/// タイプ。
		/// </summary>
		public DungeonSettingType SettingType { get; private set; }
	}
}
