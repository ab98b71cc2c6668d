/*
 * Builds the display name for items and reward items by passing their Value to the item master's
 * name formatting.
 */
namespace BrateVo.DotRike
{
  public static partial class ItemExtensions
  {
    public static string GetDisplayName(this Item item)
    {
      return item.ItemMaster.GetDisplayName(item.Value);
    }

    public static string GetDisplayName(this RewardItem item)
    {
      return item.ItemMaster.GetDisplayName(item.Value);
    }
  }
}
