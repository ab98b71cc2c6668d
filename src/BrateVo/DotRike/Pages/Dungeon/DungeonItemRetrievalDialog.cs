/*
 * Dialog that lists recoverable items and closes with true once the player completes a purchase or
 * finishes a reward movie. The model turns each Item into a row model and looks up the salvage
 * product. The view hands the rows to a list view and binds gamepad B, X and Y to close, buy and
 * free. Buy opens a nested purchase dialog through the dialog group, and free plays a reward movie
 * through AdManager. A false outcome from either one leaves this dialog open.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemRetrievalDialogModel))]
    public class DungeonItemRetrievalDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private ListView _itemListView;

        [SerializeField]
        private CommonButton _buyButton;

        [SerializeField]
        private CommonButton _freeButton;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType { get { return typeof(DungeonItemRetrievalDialogModel); } }

        public DungeonItemRetrievalDialogModel ViewModel { get { return (DungeonItemRetrievalDialogModel)DataContext; } }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (this.ViewModel == null)
                    {
                        return;
                    }

                    SetBindingThis(ViewModel);
                    SetItems(ViewModel == null ? default : ViewModel.Items);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        // Only Items refreshes the view; ProductMaster is read inside the buy
                        // handler when X fires, so a change to it needs no view update.
                        case nameof(ViewModel.Items):
                            SetItems(ViewModel == null ? default : ViewModel.Items);
                            break;
                        case nameof(DungeonItemRetrievalDialogModel.ProductMaster):
                            break;
                    }
                });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItems(ViewModel == null ? default : ViewModel.Items);
            }
        }

        /// <summary>
        /// Base setup runs first, then the model binding, scaling and the open sound; the labels
        /// set afterwards are fixed text that no model change updates.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);

            _descriptionText.text = TermDefinition.ConfirmWatchMovieRewardDialog.Description;
            _buyButton.Label = TermDefinition.Common.BuyInAppPurchases;
            _freeButton.Label = TermDefinition.ConfirmWatchMovieRewardDialog.Free;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(DungeonItemRetrievalDialogModel value)
        {
            // All three bindings share this controller, and each registration is added to
            // DataContextDisposables together with its on-screen button.
            var controller = this.GetDataBagValue<GamePadController>();
            controller.ClickButtonDown(GamePadController.Button.B, _closeButton, this.DataContextDisposables, () => this.Close());
            controller.ClickButtonDown(GamePadController.Button.X, _buyButton, this.DataContextDisposables, () =>
            {
                var factory = this.GetDataBagValue<DialogModelFactory>();
                // ProductMaster is read from the model at press time, not at binding time.
                var pdModel = factory.CreatePurchase(value.ProductMaster, TermDefinition.ConfirmWatchMovieRewardDialog.ConfirmFormat, TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat);
                this
                    .GetDialogGroup()
                    .ShowAsync<bool>(pdModel)
                    .OnSuccess(r =>
                    {
                        // A false result from the purchase dialog keeps this dialog open so the
                        // player can try again or choose another option.
                        if (r)
                        {
                            Close(true);
                        }
                    });
            });
            controller.ClickButtonDown(GamePadController.Button.Y, _freeButton, this.DataContextDisposables, () =>
            {
                var ad = this.GetDataBagValue<AdManager>();
                ad
                    .ShowMovieRewardAsync(TermDefinition.DungeonItemRetrievalDialog.SoldOut, NavigationToken).OnSuccess(r =>
                    {
                        // Only a true reward result closes the dialog with true; otherwise it
                        // stays up.
                        if (r)
                        {
                            Close(true);
                        }
                    })
                    .FireAndForget();
            });
        }

        private void SetItems(DungeonItemRetrievalContentModel[] value)
        {
            _itemListView.DataContext = value;
        }
    }

    public class DungeonItemRetrievalDialogModel : BindableBase
    {
        public DungeonItemRetrievalContentModel[] Items { get; private set; }
        public ProductMaster ProductMaster { get; private set; }
        /// <summary>
        /// Each Item becomes one row model in input order; an empty array gives an empty list, and
        /// a null array makes Select throw ArgumentNullException.
        /// </summary>
        public DungeonItemRetrievalDialogModel(Item[] items, MasterRepository masters)
        {
            Items = items.Select(x => new DungeonItemRetrievalContentModel(x)).ToArray();
            ProductMaster = masters.DungeonSettingMaster.SalvageProductMaster;
        }

    }
}
