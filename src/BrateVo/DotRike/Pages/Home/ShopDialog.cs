/*
 * Shows the shop's item list and runs the purchase flow. It closes with a navigation value: MyBag
 * from the Y button or the full-baggage prompt, or a parameterless Close from the B button.
 * StartInternal sets sound, labels and the B and Y gamepad bindings once. SetBindingThis runs at
 * start and on each new data context; it binds list clicks and gamepad selection to BuyIterator
 * and plays a help entry. BuyIterator runs as a coroutine that nothing awaits, and goes through
 * confirmation, gold check, baggage check, purchase and result message in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ShopDialogModel))]
    public class ShopDialog : ResultDialogBase<HomeViewBase.SelectDungeonNavigationType>, IDataContextType, IAudioConsumer, IDialogUser, IComposite
    {
        #region Serialize Fields

        [SerializeField]
        private Text _titleText = default;
        [SerializeField]
        private Text _contentListText = default;
        [SerializeField]
        private ScrollRect _scrollRect = default;
        [SerializeField]
        private ListView _contentListView = default;
        [SerializeField]
        private CommonButton _myBagButton = default;
        [SerializeField]
        private CommonButton _closeButton = default;

        #endregion

        #region Captions

        Type IDataContextType.DataContextType { get { return typeof(ShopDialogModel); } }

        public ShopDialogModel ViewModel { get { return (ShopDialogModel)DataContext; } }

        #endregion

        #region Methods

        /// <summary>Proccess Behaviors after Start()</summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Rows rebuilt by ShopDialogModel's lineup subscription reach the list through
                    // this case.
                    case "ContentModels":
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        /// <summary>Called when first, after Awake() and Start().</summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.ShopDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            _myBagButton.Label = TermDefinition.ShopDialog.Sell;

            // GamePhad
            var gamepad = this.GetDataBagValue<GamePadController>();
            // Both bindings go into Disposables, not DataContextDisposables, so they are set once
            // here rather than per view model.
            gamepad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close(), true);
            gamepad.ClickButtonDown(GamePadController.Button.Y, _myBagButton, Disposables, 
                () => Close(HomeViewBase.SelectDungeonNavigationType.MyBag), true);
        }

        /// <summary>Binding this</summary>
        private void SetBindingThis(ShopDialogModel value)
        {
            // Bought item to pressed button
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<ShopContentModel>(x => TaskHelper.StartCoroutine(this.BuyIterator(value, x.Master), null).FireAndForget()));

            // Added GamePad scroll
            DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var items = (ShopContentModel)_contentListView.ItemsSource[index];
                // As with the click handler, each purchase starts its own coroutine and the
                // handler does not wait for it. The row index is cast to ShopContentModel, so the
                // list must hold only those.
                TaskHelper.StartCoroutine(this.BuyIterator(value, items.Master), null).FireAndForget();
            }));

            var guide = this.GetDataBagValue<HelpManager>();
            // Runs every time this binding is set up, so each new data context plays the help
            // entry again.
            guide.PlayHelpAsync(2005).FireAndForget();
        }

        /// <summary>Buy</summary>
        private IEnumerator BuyIterator(ShopDialogModel model, ShopMaster master)
        {
            // Show purchase dialog
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateShopPurchase(master.Id);
            // t.Result is read right after the yield, so the coroutine runner must resume only
            // once the confirmation task is done. A false answer ends the flow without buying.
            Task<bool> t = this.GetDialogGroup().ShowAsync<bool>(dm);
            yield return t;
            if (!t.Result) yield break;

            // Gold is not enough
            if (model.Gold < master.SellingPrice)
            {
                // Gold is checked before baggage space, so a player short of both sees only this
                // message. For example, Gold 500 against a price of 800 stops here. Unlike the
                // later messages, this one is not awaited.
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
                yield break;
            }

            // Is bagage full
            if (!model.CanBuy)
            {
                string description = TermDefinition.ShopDialog.BaggageIsFull;
                string[] buttonLabels = new[]
                {
                    TermDefinition.Common.Close,
                    TermDefinition.ShopDialog.SortItems
                };
                // The two labels are Close and SortItems. A true answer closes the shop with
                // MyBag; any other answer ends the flow with the shop still open.
                Task<bool> dialogTask = this.GetDialogGroup().ShowAsync(
                    description,
                    CommonDialogMode.QuestionYesNo,
                    buttonLabels: buttonLabels);
                yield return dialogTask;
                if (dialogTask.Result)
                    Close(HomeViewBase.SelectDungeonNavigationType.MyBag);
                yield break;
            }
            // BuyItem can still return false after the checks above, and that case shows the
            // not-enough-gold message.
            if (model.BuyItem(master))
            {
                string message = string.Empty;
                // JustOnce items get their own message format; both formats take the item's
                // display name.
                if (master.SellingType == SellingType.JustOnce)
                    message = String.Format(TermDefinition.ShopDialog.BuyMessageForJustOnceItemFormat, master.DisplayName);
                else
                    message = String.Format(TermDefinition.ShopDialog.BuyMessageFormat, master.DisplayName);
                this.Play(SoundEffects.EffectMoneyCheckOut);
                yield return this.GetDialogGroup().ShowAsync(message);
            }
            else
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage);
            }
        }
        #endregion

        #region Methods(Setter)
        private void SetContentModels(ShopContentModel[] value)
        {
            // A null or empty lineup shows the empty-list text; otherwise the text is cleared.
            _contentListText.text =
                value.EmptyIfNull().Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
            _contentListView.DataContext = value;
        }
        #endregion
    }
}
