/*
 * Supplies the checkpoint dialog with the dungeon's name and the checkpoint to offer.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonCheckpointDialogModel : BindableBase
    {
        private DungeonMaster _dungeonMaster;

        public DungeonCheckpointDialogModel(MasterRepository masters, int dungeonMasterId, Checkpoint checkpoint)
        {
            // The dungeon master is looked up once here; Title reads its name on each access.
            _dungeonMaster = masters.GetDungeon(dungeonMasterId);
            Checkpoint = checkpoint;
        }

        public string Title
        {
            get { return _dungeonMaster.DungeonName; }
        }

        public Checkpoint Checkpoint { get; private set; }
    }
}
