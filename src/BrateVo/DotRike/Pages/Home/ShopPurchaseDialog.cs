/*
 * Confirms a single shop purchase, closing with true from the A button and false from the B
 * button. It shows the item name as the title, its thumbnail, a comparison text, a description,
 * the player's gold and the price, all read from a ShopPurchaseDialogModel. OnStart pushes all six
 * values on a new data context, and once at start if one is already set. It pushes single values
 * when a matching property name arrives. StartInternal sets the fixed labels, the sound and both
 * gamepad bindings, which go into Disposables.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ShopPurchaseDialogModel))]
    public class ShopPurchaseDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer, IComposite
    {
        #region Serialize Fields

        [SerializeField]
        private Text _titleText = default;
        [SerializeField]
        private ContentControl _thumbnailControl = default;
        [SerializeField]
        private Text _comparisonText = default;
        [SerializeField]
        private Text _descriptionText = default;
        [SerializeField]
        private Text _goldLabelText = default;
        [SerializeField]
        private Text _goldValueText = default;
        [SerializeField]
        private Text _priceValueText = default;
        [SerializeField]
        private CommonButton _closeButton = default;
        [SerializeField]
        private CommonButton _purchaseButton = default;

        #endregion

        #region Captions

        Type IDataContextType.DataContextType { get { return typeof(ShopPurchaseDialogModel); } }

        public ShopPurchaseDialogModel ViewModel { get { return (ShopPurchaseDialogModel)DataContext; } }

        #endregion

        #region Methods

        /// <summary>Proccess Behaviors after Start()</summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A null context returns early and leaves the last values on screen.
                if (ViewModel == null)
                    return;
                SetName(ViewModel?.Name);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDescription(ViewModel?.Description);
                SetComparisonText(ViewModel?.ComparisonText);
                SetGold(ViewModel?.Gold ?? 0);
                SetPrice(ViewModel?.Price ?? 0);
            });

            SourcePropertyChangedEvent.Subscribe(
                value => 
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        // Master is matched but has no display of its own; unlisted names are
                        // ignored.
                        case "Master":
                            break;  // Pass Through
                        case "Name":
                            SetName(ViewModel?.Name);
                            break;
                        case "Thumbnail":
                            SetThumbnail(ViewModel?.Thumbnail);
                            break;
                        case "Description":
                            SetDescription(ViewModel?.Description);
                            break;
                        case "ComparisonText":
                            SetComparisonText(ViewModel?.ComparisonText);
                            break;
                        case "Gold":
                            SetGold(ViewModel?.Gold ?? 0);
                            break;
                        case "Price":
                            SetPrice(ViewModel?.Price ?? 0);
                            break;
                    }
                });

            // Handles a view model that already exists when Start runs.
            if (ViewModel != null)
            {
                SetName(ViewModel?.Name);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDescription(ViewModel?.Description);
                SetComparisonText(ViewModel?.ComparisonText);
                SetGold(ViewModel?.Gold ?? 0);
                SetPrice(ViewModel?.Price ?? 0);
            }
        }

        /// <summary>Called when first, after Awake() and Start().</summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // The gold label is a fixed term; only the value text next to it follows the view
            // model.
            _goldLabelText.text = TermDefinition.ShopPurchaseDialog.Gold;
            _purchaseButton.Label = TermDefinition.ShopPurchaseDialog.Purchase;

            // GamePhad
            var gamepad = this.GetDataBagValue<GamePadController>();
            // The bool passed to Close is the dialog's result: true from A means purchase, false
            // from B means cancel.
            gamepad.ClickButtonDown(GamePadController.Button.A, _purchaseButton, Disposables, () => Close(true), true);
            gamepad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close(false), true);
        }
        #endregion

        #region Methods(Setter)

        private void SetName(string value)
        {
            // The title shows the item name rather than a fixed term; with no view model it is set
            // to null.
            _titleText.text = value;
        }

        private void SetThumbnail(ItemThumbnailContentModel value)
        {
            // The thumbnail is a child control whose data context is replaced, so it draws from
            // the ItemThumbnailContentModel.
            _thumbnailControl.DataContext = value;
        }

        private void SetComparisonText(string value)
        {
            _comparisonText.text = value;
        }

        private void SetDescription(string value)
        {
            _descriptionText.text = value;
        }

        private void SetGold(int value)
        {
            // Gold and price share one format, ToSeparateString's output plus G, and a missing
            // view model gives 0 for both.
            _goldValueText.text = $"{value.ToSeparateString()}G";
        }

        private void SetPrice(int value)
        {
            _priceValueText.text = $"{value.ToSeparateString()}G";
        }
        #endregion
    }
}
