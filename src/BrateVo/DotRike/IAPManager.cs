/*
 * Wraps Unity IAP for the game: the constructor turns the master data's products into
 * BillingProduct entries and registers them with UnityPurchasing, whose callbacks later store the
 * controller and report purchase outcomes. BuyProductAsync tracks one purchase at a time through a
 * single TaskCompletionSource that ProcessPurchase and OnPurchaseFailed complete, so a new
 * purchase cancels the pending task of the previous one. A successful purchase is applied to the
 * game's ProductModel and finishes the task with null. A store failure finishes it with a
 * user-facing message, while setup and lookup problems fault it with an ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using UnityEngine;
using UnityEngine.Purchasing;
using ApplicationException = GeneratedCommon.Api.ApplicationException;

namespace BrateVo.DotRike
{
    public class IAPManager  : IStoreListener {
        /// <summary>
        /// Set only by OnInitialized; until both this and the extension provider are non-null,
        /// purchases fault and restore is skipped.
        /// </summary>
        private IStoreController _storeController;
        private IExtensionProvider _storeExtensionProvider;

        /// <summary>
        /// Rebuilt by CreateProducts; product IDs are master IDs as decimal strings, which is how
        /// purchases are matched back to masters.
        /// </summary>
        private readonly List<BillingProduct> _products = new List<BillingProduct>();
        private GameModel _game;
        private ILoading _loading;
        /// <summary>
        /// Shared by the purchase callbacks; holds only the most recent purchase request.
        /// </summary>
        private TaskCompletionSource<string> _tcs;

        /// <summary>
        /// Product description handed to the ConfigurationBuilder; StoreIDs holds each item ID
        /// under its store name.
        /// </summary>
        public class BillingProduct
        {
            public BillingProduct(string id, ProductType type, IDs storeIDs)
            {
                Id = id;
                Type = type;
                StoreIDs = storeIDs;
            }

            public string Id{ get; private set; }
            public ProductType Type{ get; private set; }
            public IDs StoreIDs{ get; private set; }
        }

        /// <summary>
        /// Products must be built before InitializePurchasing because the builder is filled from
        /// _products; initialization then finishes asynchronously through OnInitialized or
        /// OnInitializeFailed.
        /// </summary>
        public IAPManager (GameModel game, ILoading loading)
        {
            _game = game;
            _loading = loading;
            CreateProducts (_game.Masters);
            InitializePurchasing ();
        }

        private void InitializePurchasing ()
        {
            if (IsInitialized ()) {
                return;
            }

            var module = StandardPurchasingModule.Instance ();
            module.useMockBillingSystem = true;
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

            foreach (var product in _products) {
                // The project's ProductType is cast directly to Unity's enum, so both enums must
                // keep the same numeric values.
                builder.AddProduct (product.Id, (UnityEngine.Purchasing.ProductType)product.Type, product.StoreIDs);
            }

            // Returns before the store is ready; this object receives the result callbacks.
            UnityPurchasing.Initialize (this, builder);
        }

        private bool IsInitialized ()
        {
            return _storeController != null && _storeExtensionProvider != null;
        }

        public Task<string> BuyProductAsync (int productMasterId)
        {
            // Runs the purchase under the loading indicator. The task yields null on success or a
            // failure message, and faults for unavailable products, an uninitialized store or
            // exceptions.
            return  (Task<string>)(object)_loading.LoadingOn (_ => {
                return BuyProductAsyncInternal (productMasterId);
            }, CancellationToken.None);
        }

        private Task<string> BuyProductAsyncInternal (int productMasterId)
        {
            // Store product IDs are master IDs in decimal, e.g. master 42 is looked up as "42".
            var productId = productMasterId.ToString ();
            if (_tcs != null) {
                // Only one purchase is tracked, so a still-pending earlier request is cancelled
                // rather than left hanging.
                _tcs.TrySetCanceled ();
            }

            _tcs = new TaskCompletionSource<string> ();
            try {
                if (IsInitialized ()) {
                    var product = _storeController.products.WithID (productId);

                    if (product != null && product.availableToPurchase) {
                        Debug.Log (string.Format ("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                        // The task stays pending until ProcessPurchase or OnPurchaseFailed
                        // completes it.
                        _storeController.InitiatePurchase (product);
                    } else {
                        Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                        _tcs.TrySetException (new ApplicationException (ApplicationErrorType.InAppPurchaseError, string.Format (TermDefinition.PurchaseDialog.ProductNotSaleErrorMessageFormat, productId)));
                    }
                } else {
                    Debug.Log ("BuyProductID FAIL. Not initialized.");
                    _tcs.TrySetException (new ApplicationException (ApplicationErrorType.InAppPurchaseNotInitializedError, TermDefinition.PurchaseDialog.InAppPurchaseNotInirializedErrorMessage));
                }
            } catch (Exception e) {
                Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
                // An exception while looking up or starting the purchase faults the task instead
                // of reaching the caller.
                _tcs.TrySetException (new ApplicationException (ApplicationErrorType.InAppPurchaseError, string.Format (TermDefinition.PurchaseDialog.UnexpectedPurchaseErrorMessageFormat, e)));
            }

            return _tcs.Task;
        }

        /// <summary>
        /// Only Apple platforms have a restore step here; restored transactions are delivered
        /// through ProcessPurchase like new purchases.
        /// </summary>
        public void RestorePurchases ()
        {
            if (!IsInitialized ()) {
                Debug.Log ("RestorePurchases FAIL. Not initialized.");
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer) {
                Debug.Log ("RestorePurchases started ...");
                var apple = _storeExtensionProvider.GetExtension<IAppleExtensions> ();
                
                apple.RestoreTransactions (
                    (bool result) => {
                        Debug.Log ("RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");
                    });
            } else {
                Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
    
        /// <summary>
        /// Storing both references is what makes IsInitialized true.
        /// </summary>
        public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log ("OnInitialized: PASS");

            _storeController = controller;
            _storeExtensionProvider = extensions;
        }
     
        /// <summary>
        /// Only logged; the controller stays null, so later purchases fault with the
        /// not-initialized error.
        /// </summary>
        public void OnInitializeFailed (InitializationFailureReason error)
        {
            Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Matches the purchased ID against the registered products by ordinal comparison. A match
        /// credits the game, completes the task with null and returns Complete. An unknown ID
        /// faults the task and returns Pending, which leaves the transaction unfinished in the
        /// store.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
        {
            foreach (var product in _products) {
                if (string.Equals (args.purchasedProduct.definition.id, product.Id, StringComparison.Ordinal)) {
                    Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", product.Id));
                    // Crediting runs before the task is completed.
                    OnPurchaseCompleted (product.Id);
                    if (_tcs != null) {
                        _tcs.TrySetResult (null);
                    }
                    return PurchaseProcessingResult.Complete;
                }
            }

            Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            if (_tcs != null) {
                _tcs.TrySetException (new ApplicationException (ApplicationErrorType.InAppPurchaseError, string.Format (TermDefinition.PurchaseDialog.ProductNotFoundErrorMessageFormat, args.purchasedProduct.definition.id)));
            }

            return PurchaseProcessingResult.Pending;
        }

        private void OnPurchaseCompleted (string productId)
        {
            int productMasterId;
            // Registered IDs are master IDs in decimal, so they parse back; anything else throws
            // out of ProcessPurchase before the task is touched.
            if (!int.TryParse (productId, out productMasterId)) {
                throw new ApplicationException (ApplicationErrorType.InAppPurchaseError, string.Format (TermDefinition.PurchaseDialog.UnexpectedPurchaseErrorMessageFormat, productId));
            }

            _game.ProductModel.Purchase (productMasterId);
        }
        /// <summary>
        /// Failures complete the task with a message instead of faulting it, so callers tell
        /// failure from success (null) by the result.
        /// </summary>
        public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));

            if (_tcs != null) {
                // Each listed reason maps to its own dialog text; any other reason gets the
                // generic unknown-error message.
                var errorMessage = string.Empty;
                switch (failureReason) {
                    case PurchaseFailureReason.PurchasingUnavailable:
                        errorMessage = TermDefinition.PurchaseDialog.PurchasingUnavailableMessage;
                        break;
                    case PurchaseFailureReason.UserCancelled:
                        errorMessage = TermDefinition.PurchaseDialog.UserCancelledMessage;
                        break;
                    case PurchaseFailureReason.ExistingPurchasePending:
                        errorMessage = TermDefinition.PurchaseDialog.ExistingPurchasePendingMessage;
                        break;
                    case PurchaseFailureReason.ProductUnavailable:
                        errorMessage = TermDefinition.PurchaseDialog.ProductUnavailableMessage;
                        break;
                    case PurchaseFailureReason.SignatureInvalid:
                        errorMessage = TermDefinition.PurchaseDialog.SignatureInvalidMessage;
                        break;
                    case PurchaseFailureReason.PaymentDeclined:
                        errorMessage = TermDefinition.PurchaseDialog.PaymentDeclinedMessage;
                        break;
                    default:
                        errorMessage = TermDefinition.PurchaseDialog.UnknownPurchaseErrorMessage;
                        break;
                }

                _tcs.TrySetResult (errorMessage);
            }
        }

        /// <summary>
        /// Clears and refills _products from the master products, skipping masters whose ProductIds
        /// is null. Each PlatformId adds its ItemId under the store name from ToUnityPlatformName,
        /// which is null for platforms other than GooglePlay and AppStore.
        /// </summary>
        public void CreateProducts (MasterRepository masters)
        {
            _products.Clear ();

            foreach (var productMaster in masters.Products) {
                if (productMaster.ProductIds == null) {
                    continue;
                }

                var ids = new IDs ();
                foreach (var productStoreId in productMaster.ProductIds) {
                    ids.Add (productStoreId.ItemId, productStoreId.Platform.ToUnityPlatformName ());
                }
                // The master's numeric Id becomes the product ID, e.g. 42 becomes "42".
                _products.Add (new BillingProduct (productMaster.Id.ToString (), productMaster.ProductType, ids));
            }
        }

        /// <summary>
        /// Reads the store controller directly, so initialization must already have finished.
        /// </summary>
        public Product GetProduct (int productMasterId) {
            string productId = productMasterId.ToString ();
            return _storeController.products.WithID (productId);
        }

        public string GetLocalizedPriceString(int productMasterId) {
            Product product = GetProduct (productMasterId);
            return product.metadata.localizedPriceString;
        }
    }
}
