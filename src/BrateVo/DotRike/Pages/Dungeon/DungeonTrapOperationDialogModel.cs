/*
 * Exposes a Trap's image name, name and description as read-through properties. Values are read
 * from the trap each time they are requested. The model never raises change notifications itself.
 */
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonTrapOperationDialogModel : BindableBase
    {
        private Trap _trap;

        public DungeonTrapOperationDialogModel(Trap trap)
        {
            _trap = trap;
        }


        public string TrapImageName { get { return _trap.ImageName; } }
        public string TrapName { get { return _trap.Name; } }
        public string TrapDescription { get { return _trap.Desc; } }
    }
}
