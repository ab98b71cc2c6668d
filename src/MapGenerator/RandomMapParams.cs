/*
 * Holds the settings for map generation; no value is checked here.
 */
namespace MapGenerator
{
	/// <summary>
	/// ランダムマップ生成の設定: 大きさ、部屋数、追加で掘る通路の数。
	/// </summary>
	public class RandomMapParams
	{
		public Size Scale { get; set; }

		public int NumberOfRooms { get; set; }

		public int DiggingRate { get; set; }
	}
}
