// ImageDialog

using GeneratedCommon;
using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Dialog;
using System;
using WelneLio.UI.Controls;
using System.ComponentModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// 挿絵
    /// </summary>
    [DataContextTypeAttribute(typeof(ImageDialogModel))]
    public class ImageDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
    {
        /// <summary>
        /// 取得: ダイアログデータコンテキスト
        /// </summary>
        System.Type IDataContextType.DataContextType
        {
            get { return typeof(ImageDialogModel); }
        }

        /// <summary>
        /// このダイアログの ViewModel を取得します
        /// </summary>
        public ImageDialogModel ViewModel
        {
            get
            {
                // This is a plain cast. A null DataContext yields null, which OnStart checks,
                // while a context of another type throws InvalidCastException.
                return (ImageDialogModel)this.DataContext;
            }
        }

        void OnStart()
        {
            // The handlers are attached before the initial fill below, so later context changes
            // also refresh the view. A context set to null is skipped, leaving the previous
            // description and image on screen.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) return;

                this.SetDescription((ViewModel == null ? null : ViewModel.Description));
                this.SetImageId((ViewModel == null ? 0 : ViewModel.ImageId));
            });
            // Monitor the SourcePropertyChangedEvent
            this.SourcePropertyChangedEvent.Subscribe(value => {
                // Only Description and ImageId refresh their own element; any other property name
                // is ignored.
                switch (value.EventArgs.PropertyName)
                {
                    case "Description":
                        this.SetDescription((ViewModel == null ? null : ViewModel.Description));
                        break;
                    case "ImageId":
                        this.SetImageId((ViewModel == null ? 0 : ViewModel.ImageId));
                        break;
                }
            });
            // Fills the view from a context already present at start, without waiting for a change
            // event.
            if (this.ViewModel != null)
            {
                this.SetDescription((ViewModel == null ? null : ViewModel.Description));
                this.SetImageId((ViewModel == null ? 0 : ViewModel.ImageId));
            }

        }

        [SerializeField]
        Text _descriptionText;

        [SerializeField]
        Image _thumbnailImage;

        [SerializeField]
        CommonButton _closeButton;

        /// <summary>
        /// Override this method if you need a specific setup.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            // OnStart follows base.StartInternal, so the subscriptions are made after the base
            // dialog's own setup.
            OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(BrateVo.DotRike.ResourceModel.SoundEffects.SystemOpenDialog);  // オープンサウンド
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = BrateVo.DotRike.ResourceModel.SoundEffects.SystemCancel;
            // The B binding below is registered in Disposables because it is made once at start,
            // not per data context as in ErrorDialog.
            var pad = this.GetDataBagValue<GamePadController>();
            // B 上ボタン下でダイアログを閉じる
            pad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, Close);
        }
        void SetDescription(string value)
        {

            _descriptionText.text = value;
        }
        void SetImageId(int value)
        {

            _thumbnailImage.SetThumbnailImage(value);
        }
    }
}
