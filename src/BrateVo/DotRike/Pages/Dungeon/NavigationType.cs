/*
 * Internal navigation targets for the dungeon pages, usable only inside this assembly.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    internal enum NavigationType {
        Title, Home, Tutorial, Ending
    }
}
