/*
 * Reports whether an item category can be equipped: weapons, shields, arrows and accessories can,
 * and every other category returns false.
 */
namespace BrateVo.DotRike
{
  public static class ItemCategoryTypeExtensions
  {
    public static bool CanEquip(this ItemCategoryType type)
    {
      switch (type)
      {
        case ItemCategoryType.Weapon:
        case ItemCategoryType.Shield:
        case ItemCategoryType.Arrow:
        case ItemCategoryType.Accessory:
          return true;
      }
      return false;
    }
  }
}
