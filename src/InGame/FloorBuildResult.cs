/*
 * Holds everything produced for one floor: the floor, the player start location, and the enemies,
 * field items, traps and tips placed on it. Each value is set once in the constructor and only
 * readable afterwards through private setters.
 */
using UnityEngine;


namespace InGame
{
    public class FloorBuildResult
    {
        public Floor Floor { get; private set; }
        public Loc PlayerLoc { get; private set; }
        public Enemy[] Enemies { get; private set; }
        public FieldItemContentModel[] FieldItems { get; private set; }
        public FieldTrap[] FieldTraps { get; private set; }
        public FieldTips[] FieldTips { get; private set; }

        public FloorBuildResult(Floor floor, Loc playerLoc, Enemy[] enemies, FieldItemContentModel[] fieldItems, FieldTrap[] fieldTraps, FieldTips[] fieldTips)
        {
            Floor = floor;
            PlayerLoc = playerLoc;
            Enemies = enemies;
            FieldItems = fieldItems;
            FieldTraps = fieldTraps;
            FieldTips = fieldTips;
        }
    }
}
