/*
 * Turns item master ids into field items at map locations: the master is looked up, the dungeon
 * creates the item with the given random source and its identification flags, and the result is
 * wrapped with its location. Unknown ids yield null. The mimic variant also tags the item with an
 * enemy id.
 */
using WelneLio.Randoms;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame.FloorBuilder
{
    public class FloorItemCreator
    {
        private MasterGetter _masterGetter;
        private Dungeon _dungeon;

        public FloorItemCreator(MasterGetter masterGetter, Dungeon dungeon)
        {
            _masterGetter = masterGetter;
            _dungeon = dungeon;
        }

        /// <summary>
        /// Returns null when the master id is unknown, which both public creators pass on as null.
        /// </summary>
        private DungeonItem CreateDungeonItemOrNull(int masterId, RandomBase random)
        {
            var master = _masterGetter.FindItemMaster(masterId);
            if (master != null)
            {
                return _dungeon.CreateItem(master, random, _dungeon.ItemIdentificationFlags);
            }
            return null;
        }

        public FieldItemContentModel CreateOrNull(int masterId, Loc loc, RandomBase random)
        {
            var dungeonItem = CreateDungeonItemOrNull(masterId,random);
            if (dungeonItem != null)
            {
                return new FieldItemContentModel(dungeonItem, loc);
            }
            return null;
        }

        public FieldItemContentModel CreateMimicOrNull(int itemMasterId, int mimicEnemyId, Loc loc, RandomBase random)
        {
            var dungeonItem = CreateDungeonItemOrNull(itemMasterId, random);
            if (dungeonItem != null)
            {
                dungeonItem.SetMimic(mimicEnemyId);
                return new FieldItemContentModel(dungeonItem, loc);
            }
            return null;
        }

    }
}
