/*
 * Looks up one ShopMaster by id and exposes what the purchase dialog shows about it, plus the gold
 * from the given item model. Master and Thumbnail are set once in the constructor. The other
 * properties are computed on each read, so they follow the master's fields and the item model's
 * gold at the time of reading.
 */
using System;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
    public class ShopPurchaseDialogModel : BindableBase
    {
        #region Fields

        private ItemModel _model;

        #endregion

        #region Constructors

        public ShopPurchaseDialogModel(MasterRepository masters, ItemModel itemModel, int shopMasterId)
        {
            _model = itemModel;
            Master = masters.GetShop(shopMasterId);
            Thumbnail = new ItemThumbnailContentModel(Master.Item.ItemMaster.Type, Master.Item.ItemMaster.ImageId, false);
        }
        #endregion

        #region Captions

        public ShopMaster Master { get; private set; }

        public string Name { get { return Master.DisplayName; } }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string Description { get { return Master.Item.ItemMaster.Description; } }

        /// <summary>
        /// Computed by ItemExtensions from the master and the stored item model on every read.
        /// </summary>
        public string ComparisonText { get { return ItemExtensions.GetComparisonText(Master, _model); } }

        public int Gold { get { return _model.Gold.Item; } }

        public int Price { get { return Master.SellingPrice; } }

        #endregion
    }
}
