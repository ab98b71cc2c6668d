/*
 * Prepares the selling confirmation data from the chosen items. It builds one row model per item,
 * a flag for whether any item is equipped, and the summed selling price. All three are computed
 * once in the constructor.
 */
namespace BrateVo.DotRike.Pages.Home
{
    using System.ComponentModel;
    using System.Linq;
    using WelneLio.ComponentModel;
    using BrateVo.DotRike.Game.Children;

    public class HomeItemSellingDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
        NotifyRecord _value = new NotifyRecord();

        struct NotifyRecord
        {
            public HomeItemSellingContentModel[] ContentModels;
        }

        public HomeItemSellingDialogModel(ItemModel itemModel, Item[] items)
        {
            this.ContentModels = items
                .Select(x => new HomeItemSellingContentModel(x))
                .ToArray();
            // Uses the same equipped test as the selection dialog: the item id, cast to Id, is
            // found in EquippedItemIds.
            this.ContainsEquippedItem = items.Any(x => itemModel.EquippedItemIds.Items.Contains((Id)x.Id));
            // For example, items selling for 100 and 250 give a TotalPrice of 350, which matches
            // the sum of the row prices.
            this.TotalPrice = items.Sum(x => x.ItemMaster.GetSellingPrice(x.Value));
        }

        public HomeItemSellingContentModel[] ContentModels
        {
            get { return this._value.ContentModels; }
            set { this.SetProperty(ref this._value.ContentModels, value, ContentModelsProperty); }
        }

        public bool ContainsEquippedItem { get; private set; }

        public long TotalPrice { get; private set; }
    }
}
