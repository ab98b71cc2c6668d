/*
 * Shared base lets item and crystal row models fill one list.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonItemSelectionContentModelBase : BindableBase
    {
    }
}
