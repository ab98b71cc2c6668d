/*
 * Shows a dialog announcing an obtained bread item, with a message, the item's thumbnail and its
 * description, closed with its close button or the gamepad B button. GotBreadDialogModel derives
 * all texts and the thumbnail model from one ItemMaster. GotBreadDialog copies them into its text
 * fields and thumbnail control when the data context is set, when a matching property change
 * arrives, and once at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using WelneLio.UI.Controls;
using WelneLio.ComponentModel;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(GotBreadDialogModel))]
    public class GotBreadDialog
        : DialogBase,
        IDataContextType, IAudioConsumer, IComposite
    {
        #region Published Properties
        [SerializeField]
        Text _descriptionText;

        [SerializeField]
        WelneLio.UI.Controls.ContentControl _thumbnailControl;

        [SerializeField]
        Text _itemDescriptionText;

        [SerializeField]
        CommonButton _closeButton;
        #endregion

        #region Properties
        Type IDataContextType.DataContextType
        {
            get { return typeof(GotBreadDialogModel); }
        }

        /// <summary>
        /// Safe DataContext of original type.
        /// </summary>
        /// <exception cref="InvalidCastException"></exception>
        public GotBreadDialogModel ViewModel
        {
            get { return (GotBreadDialogModel)DataContext; }
        }
        #endregion

        #region Constructors
        #endregion

        #region Overrides
        /// <summary>
        /// Binds on data context change and on property change, then once immediately so a model
        /// present at start is shown without a change event.
        /// </summary>
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null) return;
                    SetDescription(ViewModel?.Description);
                    SetThumbnail(ViewModel?.Thumbnail);
                    SetItemDescription(ViewModel?.ItemDescription);
                });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Description):
                        SetDescription(ViewModel?.Description);
                        break;
                    // ItemName has no widget of its own; it only appears inside Description.
                    case nameof(ViewModel.ItemName):
                        break;
                    case nameof(ViewModel.Thumbnail):
                        SetThumbnail(ViewModel?.Thumbnail);
                        break;
                    case nameof(ViewModel.ItemDescription):
                        SetItemDescription(ViewModel?.ItemDescription);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetDescription(ViewModel?.Description);
                SetThumbnail(ViewModel?.Thumbnail);
                SetItemDescription(ViewModel?.ItemDescription);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            // Instantiate後の初期化
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // Gamepad B presses route through the close button, and the handler is kept in
            // Disposables.
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables,
                () =>
                {
                    Close();
                });
        }
        #endregion

        #region Methods
        void SetDescription(string value)
        {
            _descriptionText.text = value;
        }

        void SetThumbnail(ItemThumbnailContentModel value)
        {
            // The thumbnail control renders the model passed in as its own data context.
            _thumbnailControl.DataContext = value;
        }

        void SetItemDescription(string value)
        {
            _itemDescriptionText.text = value;
        }
        #endregion
    }

    /// <summary>
    /// Holds the item master; only Description and Thumbnail are stored, while ItemName and
    /// ItemDescription are read from the master on every access.
    /// </summary>
    public class GotBreadDialogModel
        : GeneratedCommon.Data.BindableBase
    {
        #region Fields
        ItemMaster _master;
        #endregion

        #region Properties
        public string Description { get; private set; }

        public string ItemName { get { return _master.GetDisplayName(0); } }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string ItemDescription { get { return _master.Description; } }
        #endregion

        #region Constructors
        public GotBreadDialogModel(ItemMaster itemMaster)
        {
            _master = itemMaster;
            // ItemName is read here, so the message reflects the master's display name at
            // construction time.
            Description = string.Format(TermDefinition.HomePage.AcquiredBreadFormat, ItemName);
            Thumbnail = new ItemThumbnailContentModel(_master.Type, _master.ImageId, false);
        }
        #endregion
    }

}
