/*
 * Builds an item's display label from its master and a per-item value, choosing the format by the
 * master's category.
 */
using WelneLio;

namespace BrateVo.DotRike
{
    public static class ItemMasterExtensions
    {
        public static string GetDisplayName(this ItemMaster master, int value)
        {
            switch (master.Type)
            {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                    if (value == 0)
                    {
                        return master.Name;
                    }
                    else
                    {
                        // The "+#;-#;" format prefixes a sign, so Sword with 3 gives "Sword+3" and
                        // -2 gives "Sword-2"; zero is returned as the bare name above.
                        return string.Format("{0}{1}", master.Name, value.ToString("+#;-#;"));
                    }
                case ItemCategoryType.Arrow:
                    return string.Format("{0}x{1}", master.Name, value);
                case ItemCategoryType.Wand:
                    return string.Format("{0}[{1}]", master.Name, value);
                case ItemCategoryType.ExpeditionTicket:
                    return string.Format("{0}x{1}", master.Name, value);
                case ItemCategoryType.Gold:
                    // Gold ignores Name and shows the value through ToSeparateString followed by
                    // G.
                    return string.Format("{0}G", value.ToSeparateString());
                default:
                    return master.Name;
            }
        }
    }
}
