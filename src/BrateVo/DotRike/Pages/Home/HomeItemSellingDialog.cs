/*
 * Shows the confirmation dialog for selling items and closes with a bool result: true from OK,
 * false from Cancel. It lists the HomeItemSellingContentModel rows in a ListView, shows the total
 * price, and binds gamepad A to the OK button and B to Cancel. When the selection includes an
 * equipped item, OK first opens a second OK/Cancel prompt. The dialog then closes with that
 * prompt's answer instead of true.
 */
using System;
using System.ComponentModel;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon.Tasks;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using TaskStateMachine;
using BrateVo.DotRike.Dialog;
using GeneratedCommon;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(HomeItemSellingDialogModel))]
    public class HomeItemSellingDialog: ResultDialogBase<bool>, IDataContextType, IDialogUser, IComposite
    {
        [SerializeField]
        Text _titleText;
        [SerializeField]
        Text _descriptionText;
        [SerializeField]
        ListView _contentListView;
        [SerializeField]
        Text _priceHeaderText;
        [SerializeField]
        Text _priceText;
        [SerializeField]
        CommonButton _cancelButton;
        [SerializeField]
        CommonButton _okButton;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(HomeItemSellingDialogModel); }
	    }

        public HomeItemSellingDialogModel ViewModel
        {
            get { return (HomeItemSellingDialogModel)this.DataContext; }
        }

        void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) { return; }
                this.SetBindingThis(this.ViewModel);
                this.SetContentModels(this.ViewModel == null ? default(HomeItemSellingContentModel[]) : this.ViewModel.ContentModels);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels":
                        this.SetContentModels(this.ViewModel == null ? default(HomeItemSellingContentModel[]) : this.ViewModel.ContentModels);
                        break;
                    case "TotalPrice":
                        break;
                    default:
                        break;
                }
            });
            if (this.ViewModel != null)
            {
                this.SetBindingThis(this.ViewModel);
                this.SetContentModels(this.ViewModel == null ? default(HomeItemSellingContentModel[]) : this.ViewModel.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
            // The fixed labels are set after binding. The title uses the selling dialog's own
            // term, while the description, price header and buttons use confirm-sell and common
            // terms.
            ScreenSetting.SetDialogScale(this);
            this._titleText.text = TermDefinition.HomeItemSellingDialog.Title;
            this._descriptionText.text = TermDefinition.ConfirmSellItemsDialog.Description;
            this._priceHeaderText.text = TermDefinition.ConfirmSellItemsDialog.TotalSellingPrice;
            this._okButton.Label = TermDefinition.Common.Ok;
            this._cancelButton.Label = TermDefinition.Common.Cancel;
        }

        void SetBindingThis(HomeItemSellingDialogModel value)
        {
            // The total uses the same format as each row's price: ToSeparateString followed by G.
            this._priceText.text = $"{value.TotalPrice.ToSeparateString()}G";

            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Registered with DataContextDisposables, so these handlers are tied to the current
            // data context rather than to the dialog.
            gamePadController.ClickButtonDown(GamePadController.Button.A, this._okButton, this.DataContextDisposables, () =>
            {
                // value is the model captured at bind time. If it contains an equipped item,
                // closing is deferred to ConfirmIterator; otherwise the dialog closes at once with
                // true.
                if (value.ContainsEquippedItem)
                {
                    TaskHelper.StartCoroutine(this.ConfirmIterator(), null).FireAndForget();
                }
                else
                {
                    this.Close(true);
                }
            }, true);
            // B or the Cancel button closes with false.
            gamePadController.ClickButtonDown(GamePadController.Button.B, this._cancelButton, this.DataContextDisposables, () => this.Close(false), true);
        }

        IEnumerator ConfirmIterator()
        {
            // Asks again through the dialog group, showing the equipped-item warning text in
            // OK/Cancel mode.
            var t = this.GetDialogGroup().ShowAsync(TermDefinition.ConfirmSellItemsDialog.ConfirmEquipped, CommonDialogMode.OkCancel);
            // The coroutine yields the task before reading Result, so this dialog closes with
            // whatever bool the prompt returns.
            yield return t;
            this.Close(t.Result);
        }

        void SetContentModels(HomeItemSellingContentModel[] value)
        {
            // The array becomes the ListView's data context, giving one row per item.
            this._contentListView.DataContext = value;
        }
    }
}
