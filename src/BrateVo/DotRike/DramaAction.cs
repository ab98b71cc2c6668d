/*
 * Turns an action's optional duration into an int scaled by 1000 and truncated, for example 1.5 to
 * 1500.
 */
namespace BrateVo.DotRike
{
    static class DramaActionExtensions
    {
        internal static int GetActionDuration(this DramaAction action, double defaultValue = 0)
            => (int)((action.Duration ?? defaultValue) * 1000);
    }
}
