/*
 * Internal navigation targets for the startup pages, usable only inside this assembly.
 */
namespace BrateVo.DotRike.Pages.Startup
{
    internal enum NavigationType {
        Forward, Refresh, Dungeon, Tutorial, Opening, Ending
    }
}
