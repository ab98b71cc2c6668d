/*
 * Holds a tip's title and description, copied from a TipsMaster at construction, together with two
 * display flags. The dialog reads the flags to decide whether to show OK/Back or a single close
 * button and whether to show a suppression toggle. The single-argument constructor makes a tip
 * that cannot be suppressed or cancelled.
 */
using UniRx;
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonTipsDialogModel : BindableBase
    {
        public DungeonTipsDialogModel(TipsMaster master, bool isSuppressible, bool isCancellable)
        {
            this.Title = master.Title;
            this.Description = master.Description;
            IsSuppressible = isSuppressible;
            IsCancellable = isCancellable;
        }

        public DungeonTipsDialogModel(TipsMaster master)
            : this(master, false, false)
        { }


        public string Title { get; private set; }
        public string Description { get; private set; }
        public bool IsSuppressible { get; private set; }
        public bool IsCancellable { get; private set; }
    }
}
