/*
 * Computes an item's display name and selling price once, at construction. The price comes from
 * the item's master for item.Value.
 */
namespace BrateVo.DotRike.Pages.Home
{
    using GeneratedCommon.Data;

    public class HomeItemSellingContentModel : BindableBase
    {
        public HomeItemSellingContentModel(Item item)
        {
            this.Name = item.GetDisplayName();
            this.Price = item.ItemMaster.GetSellingPrice(item.Value);
        }

        public string Name { get; private set; }

        public int Price { get; private set; }
    }
}
