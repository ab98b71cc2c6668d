/*
 * Joins one history entry's lines into a single newline-separated Message, fixed after
 * construction.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonMessageHistoryContentModel
		: BindableBase
	{
		/// <summary>
		/// メッセージ。
		/// </summary>
		public string Message{ get; private set; }


		public DungeonMessageHistoryContentModel( string[] messages )
		{
			// ["a","b"] becomes "a\nb".
			Message= System.String.Join( "\n", messages );
		}
	}
}
