/*
 * Turns a message's optional wait duration into an int scaled by 1000 and truncated, for example
 * 0.25 to 250.
 */
namespace BrateVo.DotRike
{
    static class DramaMessageExtensions
    {
        internal static int GetMessageDuration(this DramaMessage message, double defaultValue = 0)
            => (int)((message.WaitDuration ?? defaultValue) * 1000);
    }
}
