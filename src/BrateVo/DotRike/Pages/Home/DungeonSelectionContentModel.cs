/*
 * Wraps one dungeon master record for an entry in the selection list, exposing the record's id,
 * name, type and new flag directly. Achievement is copied once at construction and left null when
 * the entry is built for ranking.
 */
using WelneLio.Common;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonSelectionContentModel : DisposeOnDetachingBindableBase
    {
        DungeonMaster _master;

        public DungeonSelectionContentModel(Game.Children.DungeonModel dungeonModel, DungeonMaster master, bool isRanking)
        {
            _master = master;
            Achievement = isRanking ? null : _master.Achievement;
        }

        public DungeonMaster Master => _master;

        public int DungeonMasterId => _master.Id;

        public string DungeonName => _master.DungeonName;

        public Fraction<int> Achievement { get; private set; }

        public bool IsNew => _master.IsNew;

        public DungeonType DungeonType => _master.DungeonType;
    }
}
