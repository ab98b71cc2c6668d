/*
 * Holds the product, the text formats and a ProductModel for PurchaseDialog, deriving which
 * payment options apply and carrying out gold purchases.
 */
using System;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;
using UnityEngine;
using UnityEngine.Analytics;

namespace BrateVo.DotRike.Pages.Home
{
    public class PurchaseDialogModel : BindableBase
    {
        ProductModel _productModel;

        public PurchaseDialogModel(ProductModel productModel, ProductMaster master, string confirmationTextFormat, string resultTextFormat)
        {
            _productModel = productModel;
            ProductMaster = master;
            ConfirmationTextFormat = confirmationTextFormat;
            ResultTextFormat = resultTextFormat;
        }

        public ProductMaster ProductMaster { get; private set; }

        public string ConfirmationTextFormat { get; private set; }

        public string ResultTextFormat { get; private set; }

        /// <summary>
        /// In-app purchase is offered whenever ProductIds is non-null and gold purchase whenever
        /// Price has a value; Gold is read from the ProductModel on each access.
        /// </summary>
        public Boolean CanBuyIAP => ProductMaster.ProductIds != null;

        public Boolean CanBuyGold => ProductMaster.Price.HasValue;

        public Int32 Gold => _productModel.Gold.Item;

        /// <summary>
        /// An Analytics custom event named with the product id is recorded only for a successful
        /// purchase; the result is returned unchanged.
        /// </summary>
        public Boolean PurchaseWithGold()
        {
            var result = _productModel.PurchaseWithGold(ProductMaster);
            if (result)
            {
                Analytics.CustomEvent("PurchaseWithGold " + ProductMaster.Id);
            }
            return result;
        }
    }
}
