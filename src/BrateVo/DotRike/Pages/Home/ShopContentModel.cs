/*
 * Copies the display values of one ShopMaster into properties that only the constructor sets. Each
 * row therefore reflects the master as it was when the row was built.
 */
using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
    public class ShopContentModel : BindableBase
    {
        #region Constructors

        public ShopContentModel(ShopModel shopModel, ShopMaster master)
        {
            Master = master;

            Thumbnail = master.Item.ItemMaster;
            DisplayName = master.DisplayName;
            SellingPrice = master.SellingPrice;
            // Only the JustOnce selling type counts as limited; every other type gives false.
            IsLimited = master.SellingType == SellingType.JustOnce;
            IsNew = master.IsNew;
        }
        #endregion

        #region Captions

        public ShopMaster Master { get; private set; }

        public bool IsNew { get; private set; }

        public ItemMaster Thumbnail { get; private set; }

        public string DisplayName { get; private set; }

        public int SellingPrice { get; private set; }

        public bool IsLimited { get; private set; }

        #endregion
    }
}
