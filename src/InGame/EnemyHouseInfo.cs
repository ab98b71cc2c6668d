/*
 * Immutable record of one enemy-house room together with the enemies, field items, traps and other
 * locations placed in it. The constructor stores the given array references, so later changes to
 * their elements show through the properties.
 */
namespace InGame
{
    public class EnemyHouseInfo
    {
        public EnemyHouseInfo(
            Room enemyHouseRoom,
            Enemy[] placedEnemies,
            FieldItemContentModel[] placedFieldItems,
            FieldTrap[] placedFieldTraps,
            Loc[] otherLocs
            )
        {
            this.EnemyHouseRoom = enemyHouseRoom;
            this.PlacedEnemies = placedEnemies;
            this.PlacedFieldItems = placedFieldItems;
            this.PlacedFieldTraps = placedFieldTraps;
            this.OtherLocs = otherLocs;
        }

        public Room EnemyHouseRoom { get; private set; }

        public Enemy[] PlacedEnemies { get; private set; }

        public FieldItemContentModel[] PlacedFieldItems { get; private set; }

        public FieldTrap[] PlacedFieldTraps { get; private set; }

        public Loc[] OtherLocs { get; private set; }
    }
}
