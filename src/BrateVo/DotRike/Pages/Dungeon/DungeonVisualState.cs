/*
 * Integer ids for the dungeon navigator's states. Only Dungeon is registered there.
 */
using TaskNavigation;
using TaskNavigation.Navigation;
using TaskStateMachine;

namespace BrateVo.DotRike.Pages.Dungeon
{
	class DungeonVisualState
    {
        public const int Close = 0;
        public const int Dungeon = 1;
    }
}
