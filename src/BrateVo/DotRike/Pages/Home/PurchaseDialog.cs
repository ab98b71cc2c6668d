/*
 * Confirmation dialog for buying one product with in-game gold or by in-app purchase; it resolves
 * to true when a purchase succeeds. Static labels are set at start. Once a PurchaseDialogModel is
 * bound, the description and prices are filled in and gamepad buttons B, X and Y are wired to
 * close, in-app buy and gold buy. Each buy path runs as a fire-and-forget coroutine that shows
 * confirmation or error dialogs through the dialog group and, on success, ends in
 * PurchaseCompleted.
 */
using System;
using System.Collections;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(PurchaseDialogModel))]
    public class PurchaseDialog : ResultDialogBase<Boolean>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        Text _descriptionText = null;
        [SerializeField]
        GameObject _buyGoldGroup = null;
        [SerializeField]
        Text _buyGoldHeaderText = null;
        [SerializeField]
        Text _buyGoldPriceText = null;
        [SerializeField]
        CommonButton _buyGoldButton = null;
        [SerializeField]
        GameObject _buyIAPGroup = null;
        [SerializeField]
        Text _buyIAPHeaderText = null;
        [SerializeField]
        Text _buyIAPPriceText = null;
        [SerializeField]
        CommonButton _buyIAPButton = null;
        [SerializeField]
        CommonButton _closeButton = null;

        Type IDataContextType.DataContextType => typeof(PurchaseDialogModel);

        public PurchaseDialogModel ViewModel => (PurchaseDialogModel)DataContext;

        /// <summary>
        /// Binds immediately if a model is already present, and again on every later data context
        /// change; a null model is skipped, so the view keeps its previous contents.
        /// </summary>
        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ProductMaster":
                        break;
                    case "Description":
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        /// <summary>
        /// Header and button texts here are fixed terms independent of the bound model; only the
        /// description, prices and purchase handlers come from SetBindingThis.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);

            _buyGoldHeaderText.text = TermDefinition.Common.BuyWithGold;
            _buyIAPHeaderText.text = TermDefinition.PurchaseDialog.BuyIAP;

            _buyGoldButton.Label = TermDefinition.PurchaseDialog.BuyGoldButtonLabel;
            _buyIAPButton.Label = TermDefinition.PurchaseDialog.BuyIAPButtonLabel;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        /// <summary>
        /// Each group's visibility comes from the model's CanBuy flags, while its price text and
        /// gamepad handler are set here; the handlers are added to DataContextDisposables.
        /// </summary>
        void SetBindingThis(PurchaseDialogModel value)
        {
            var master = value.ProductMaster;
            var iap = this.GetDataBagValue<IAPManager>();

            _descriptionText.text = string.Format(value.ConfirmationTextFormat, master.Name);

            var gamepad = this.GetDataBagValue<GamePadController>();
            gamepad.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close());

            _buyIAPPriceText.text = iap.GetLocalizedPriceString(master.Id);
            gamepad.ClickButtonDown(GamePadController.Button.X, _buyIAPButton, DataContextDisposables, () => BuyIAPIterator(master, iap, value.ResultTextFormat).StartCoroutine().FireAndForget());

            _buyIAPGroup.SetActive(value.CanBuyIAP);

            // CanBuyGold also tests Price.HasValue, so a product without a price gets no gold
            // price text, no Y-button handler, and a hidden gold group.
            if (master.Price != null)
            {
                _buyGoldPriceText.text = master.Price.Value.ToSeparateString();
                gamepad.ClickButtonDown(GamePadController.Button.Y, _buyGoldButton, DataContextDisposables, () => BuyGoldIterator(value, master).StartCoroutine().FireAndForget());
            }
            _buyGoldGroup.SetActive(value.CanBuyGold);
        }

        /// <summary>
        /// Example: with Gold 300 and Price 500, the not-enough-gold message is shown and the
        /// coroutine ends without asking; with Gold 800, the user is asked to confirm a message
        /// showing the price and the current gold.
        /// </summary>
        IEnumerator BuyGoldIterator(PurchaseDialogModel value, ProductMaster master)
        {
            if (master.Price != null && value.Gold < master.Price)
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
                yield break;
            }

            var message = string.Format(TermDefinition.PurchaseDialog.BuyGoldMessageFormat, master.Price, value.Gold);
            var t = this.GetDialogGroup().ShowAsync(message, CommonDialogMode.Confirm);
            yield return t;
            if (t.Result == false)
            {
                yield break;
            }

            // A false return from PurchaseWithGold shows the same not-enough-gold message as the
            // upfront check.
            if (value.PurchaseWithGold() == true)
            {
                this.Play(SoundEffects.EffectMoneyCheckOut);
                PurchaseCompleted(string.Format(value.ResultTextFormat, master.Name));
            }
            else
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
            }
        }

        /// <summary>
        /// A consumable product first shows a warning and waits for it before the store purchase
        /// starts. BuyProductAsync yields a string: null or empty means success, and any other text
        /// is shown as the error while this dialog stays open.
        /// </summary>
        IEnumerator BuyIAPIterator(ProductMaster master, IAPManager iap, string resultTextFormat)
        {
            if (master.ProductType == ProductType.Consumable)
            {
                yield return this.GetDialogGroup().ShowAsync(string.Format(TermDefinition.PurchaseDialog.WarningAboutConsumableFormat, master.Name));
            }

            var t = iap.BuyProductAsync(master.Id);
            yield return t;
            if (!string.IsNullOrEmpty(t.Result))
            {
                yield return this.GetDialogGroup().ShowAsync(t.Result);
            }
            else
            {
                this.Play(SoundEffects.EffectMoneyCheckOut);
                PurchaseCompleted(string.Format(resultTextFormat, master.Name));
            }
        }

        /// <summary>
        /// Closes with true first, then shows the result message without awaiting it, so the result
        /// is set without waiting for the message.
        /// </summary>
        void PurchaseCompleted(String message)
        {
            this.Close(true);
            this.GetDialogGroup().ShowAsync(message).FireAndForget();
        }
    }
}
