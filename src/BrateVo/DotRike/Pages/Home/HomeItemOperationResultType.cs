/*
 * Results of an item operation on the home page: close, equip, sell or move.
 */
namespace BrateVo.DotRike.Pages.Home
{
    public enum HomeItemOperationResultType
    {
        Close,
        Equip,
        Sell,
        Move
    }
}
