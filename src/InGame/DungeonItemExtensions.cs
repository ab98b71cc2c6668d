namespace InGame
{
	/// <summary>
	/// ダンジョン内アイテムの表示用の拡張です。
	/// </summary>
	public static class DungeonItemExtensions
	{
		/// <summary>
		/// メッセージや一覧に出すアイテム名 (未識別なら仮の名前、識別済みなら修正値込みの正式名)。
		/// </summary>
		public static string GetDungeonItemName(this DungeonItem item)
		{
			// Follows DisplayName order: alias, then the plain wand name, then the true name.
			return item.DisplayName;
		}
	}
}
