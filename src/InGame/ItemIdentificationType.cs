/*
 * Reads a flag set of item categories: a category whose flag is set counts as identified, and one
 * whose flag is clear starts unidentified.
 */
using BrateVo.DotRike;

namespace InGame
{
  public static class ItemIdentificationTypeExtensions
  {
    /// <summary>
    /// Flags holding only Potion and Wand make Magic unidentified and Potion identified. Categories
    /// without a case, such as Crystal, never count as unidentified.
    /// </summary>
    public static bool IsUnidentified(this ItemIdentificationType type, ItemCategoryType itemType)
    {
      switch (itemType)
      {
        case ItemCategoryType.Arrow:
          return (type & ItemIdentificationType.Arrow) == 0;
        case ItemCategoryType.Food:
          return (type & ItemIdentificationType.Food) == 0;
        case ItemCategoryType.Gold:
          return (type & ItemIdentificationType.Gold) == 0;
        case ItemCategoryType.Magic:
          return (type & ItemIdentificationType.Magic) == 0;
        case ItemCategoryType.Potion:
          return (type & ItemIdentificationType.Potion) == 0;
        case ItemCategoryType.Accessory:
          return (type & ItemIdentificationType.Accessory) == 0;
        case ItemCategoryType.Shield:
          return (type & ItemIdentificationType.Shield) == 0;
        case ItemCategoryType.Wand:
          return (type & ItemIdentificationType.Wand) == 0;
        case ItemCategoryType.Weapon:
          return (type & ItemIdentificationType.Weapon) == 0;
        default:
          return false;
      }
    }

    /// <summary>
    /// The exact inverse of IsUnidentified, so categories without a case count as identified here.
    /// </summary>
    public static bool IsIdentified(this ItemIdentificationType type, ItemCategoryType itemType)
    {
      return !type.IsUnidentified(itemType);
    }
  }
}
