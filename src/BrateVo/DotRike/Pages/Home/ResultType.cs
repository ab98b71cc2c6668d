/*
 * Two home page result kinds, with Normal as the zero default.
 */
namespace BrateVo.DotRike.Pages.Home
{
    public enum ResultType
    {
        Normal,
        Special
    }
}
