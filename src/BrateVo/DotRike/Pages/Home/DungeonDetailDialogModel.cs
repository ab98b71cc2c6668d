/*
 * Supplies the values the dungeon detail dialog shows for one dungeon id. Name, description, floor
 * count and the record-group flag are read from the master record on every access. The achieved
 * count, total play count and item flag are looked up once in the constructor and then stay fixed.
 */
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonDetailDialogModel : DisposeOnDetachingBindableBase
    {
        private DungeonMaster _dungeonMaster;
        
        public DungeonDetailDialogModel(MasterRepository masters, Game.Children.DungeonModel dungeonModel, int dungeonMasterId)
        {
            _dungeonMaster = masters.GetDungeon(dungeonMasterId);
            DungeonAchievedCount = dungeonModel.GetAchievedCount(dungeonMasterId);
            DungeonTotalPlayCount = dungeonModel.GetTotalPlayCount(dungeonMasterId);
            CanBringItem = dungeonModel.CanBringItem(dungeonMasterId);
        }

        public string DungeonName => _dungeonMaster.DungeonName;

        public string DungeonDescription => _dungeonMaster.Description;

        public int DungeonFloorCount => _dungeonMaster.FloorCount;
        public int DungeonAchievedCount { get; private set; }

        public int DungeonTotalPlayCount { get; private set; }

        public bool DungeonRecordGroupEnabled => !_dungeonMaster.IsPuzzle;

        public bool CanBringItem { get; }

 
    }
}
