/*
 * Immutable bundle of the enemies, field items and traps placed on a floor, held as arrays that
 * are set once in the constructor.
 */
namespace InGame
{
	/// <summary>
	/// フロアに配置した敵・アイテム・罠。
	/// </summary>
	public class FloorPlaceInfo
	{
		public FloorPlaceInfo(Enemy[] placedEnemies, FieldItemContentModel[] placedFieldItems, FieldTrap[] placedFieldTraps)
		{
			PlacedEnemies = placedEnemies;
			PlacedFieldItems = placedFieldItems;
			PlacedFieldTraps = placedFieldTraps;
		}

		public Enemy[] PlacedEnemies { get; private set; }

		public FieldItemContentModel[] PlacedFieldItems { get; private set; }

		public FieldTrap[] PlacedFieldTraps { get; private set; }
	}
}
