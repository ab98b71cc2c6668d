namespace InGame
{
	/// <summary>
	/// マップチップセットの種類 (値はマップチップ ID = Images/Floor/mapchipset_{id:D2})。
	/// </summary>
	public enum DungeonMapChipType
	{
		/// <summary>
		/// The values are chip ids used in file names. The gaps must stay, and renumbering breaks
		/// image lookup.
		/// </summary>
		HumanVillage = 0,
		Sdm = 2,
		WaterCave = 6,
	}
}
