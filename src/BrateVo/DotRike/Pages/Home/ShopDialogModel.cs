/*
 * Holds the state behind the shop dialog for one character: the lineup rows, gold and baggage
 * checks, and purchases, all read from or passed to a ShopModel. Rows are built from the shop's
 * selling items, sorted by Order, at construction and again whenever SellingItemChanged fires
 * after first attach. When the last view detaches, it calls UpdateLineup on the shop model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using WelneLio.ComponentModel;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Pages.Home
{
    public class ShopDialogModel : DisposeOnDetachingBindableBase
    {
        #region Fields

        private NotifyRecord _value;
        private ShopModel _shopModel;
        private int _characterMasterId;

        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");

        #endregion

        #region Records

        private struct NotifyRecord
        {
            public ShopContentModel[] ContentModels;
        }

        #endregion
        #region Constructors

        #endregion

        #region Captions

        public ShopContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        /// <summary>
        /// Not cached: each read goes to the shop model.
        /// </summary>
        public int Gold { get { return _shopModel.Gold.Item; } }

        /// <summary>
        /// True while the baggage item count is below the character's capacity. With capacity 20,
        /// 19 items gives true and 20 gives false. The items are counted on every call.
        /// </summary>
        public bool CanBuy { get { return _shopModel.BaggageItems.Items.Count() < _shopModel.GetBaggageCapacity(this._characterMasterId); } }

        #endregion

        #region Methods

        public ShopDialogModel(ShopModel shopModel, int characterMasterId)
        {
            this._shopModel = shopModel;
            this._characterMasterId = characterMasterId;

            this.ContentModels = this.CreateContentModels(shopModel.SellingItems).ToArray();
        }

        private IEnumerable<ShopContentModel> CreateContentModels(IEnumerable<ShopMaster> masters)
        {
            return masters
                .OrderBy(x => x.Order)
                .Select(y => new ShopContentModel(_shopModel, y));
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();

            // Shop items are updated
            Disposables.Add(_shopModel.SellingItemChanged.Subscribe(items =>
            {
                // Subscribed on first attach rather than in the constructor. The new array goes
                // through the ContentModels setter, whose change name the dialog listens for.
                ContentModels = CreateContentModels(items).ToArray();
            }));
        }

        protected override void OnLastDetaching()
        {
            base.OnLastDetaching();

            // As many times as you open shop, 
            // you have to update lineup you behavie "open shop".
            _shopModel.UpdateLineup();
        }

        public bool BuyItem(ShopMaster master)
        {
            // Passes the stored character id along with the master.
            return _shopModel.BuyItem(master, _characterMasterId);
        }
        #endregion
    }
}
