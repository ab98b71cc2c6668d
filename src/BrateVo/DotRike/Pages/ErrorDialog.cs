// ErrorDialog

using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Dialog;
using System;
using WelneLio.UI.Controls;
using System.ComponentModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// エラー
    /// </summary>
    [DataContextTypeAttribute(typeof(ErrorDialogModel))]
    public class ErrorDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        /// <summary>
        /// 取得: ダイアログデータコンテキスト
        /// </summary>
        System.Type IDataContextType.DataContextType
        {
            get { return typeof(ErrorDialogModel); }
        }

        /// <summary>
        /// このダイアログの ViewModel を取得します
        /// </summary>
        public ErrorDialogModel ViewModel
        {
            get
            {
                // A null DataContext yields null, while a context of another type throws
                // InvalidCastException.
                return (ErrorDialogModel)this.DataContext;
            }
        }

        void OnStart()
        {
            // Each non-null context reruns SetBindingThis. That call rewrites all texts and adds
            // fresh button subscriptions to DataContextDisposables.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) return;

                SetBindingThis(this.ViewModel);
            });
            // Monitor the SourcePropertyChangedEvent
            this.SourcePropertyChangedEvent.Subscribe(value => {
                // The Title and Description cases do nothing. Their text is written only by
                // SetBindingThis, so the view changes only when a new context arrives.
                switch (value.EventArgs.PropertyName)
                {
                    case "Title":
                        break;
                    case "Description":
                        break;
                }
            });
            // Binds a context that is already present at start, without waiting for a change
            // event.
            if (this.ViewModel != null)
            {
                SetBindingThis(this.ViewModel);
            }

        }

        [SerializeField]
        Text _titleText;

        [SerializeField]
        Text _descriptionText;

        [SerializeField]
        CommonButton _closeButton;

        [SerializeField]
        CommonButton _continueButton;

        [SerializeField]
        CommonButton _copyClipboardButton;

        /// <summary>
        /// Override this method if you need a specific setup.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(BrateVo.DotRike.ResourceModel.SoundEffects.SystemOpenDialog);  // オープンサウンド
            // Only the close sound is set here; the close label comes from the model in
            // SetBindingThis.
            _closeButton.Sound = BrateVo.DotRike.ResourceModel.SoundEffects.SystemCancel;
        }
        void SetBindingThis(ErrorDialogModel value)
        {

            _descriptionText.text = value.Description;

            _closeButton.Label = value.CloseBtnLabel;
            // Pressing B closes with false. Only the continue button closes with true, which is
            // this dialog's bool result.
            var pad = this.GetDataBagValue<GamePadController>();
            // B 上ボタン下でダイアログを閉じる
            pad.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(false));
            _titleText.text = value.Title;
            _continueButton.Label = TermDefinition.Common.ContinuePlay;
            DataContextDisposables.Add(_continueButton.Click.Subscribe(_ => Close(true)));
            // The ?. skips the copy when the data bag returns no clipboard controller. The full
            // description text is what gets copied.
            DataContextDisposables.Add(_copyClipboardButton.Click.Subscribe(_ => this.GetDataBagValue<IClipboardController>()?.CopyToClipboard(value.Description)));
        }
    }
}
