/*
 * Shows a dialog with a title and one text input, and hands the typed string back as its result
 * when the decide button is pressed, or closes without a value on the close button. The bound
 * CommonInputDialogModel supplies the title and the placeholder text. Binding happens in OnStart,
 * which StartInternal calls before it sets the scale, plays the open sound and wires the button
 * labels, sounds and close handler.
 */
using System;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Dialog;


namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// 任意の値を入力するダイアログ.
    /// </summary>
    [DataContextType(typeof(CommonInputDialogModel))]
    public class CommonInputDialog : ResultDialogBase<string>, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        Text _titleText;

        // 値を入力するフィールド
        [SerializeField]
        InputField _inputField;

        [SerializeField]
        CommonButton _closeButton;

        [SerializeField]
        CommonButton _decideButton;


        /// <summary>
        /// Tells the data-context machinery which model type this view expects, matching the
        /// attribute on the class.
        /// </summary>
        Type IDataContextType.DataContextType
        {
            get
            {
                return typeof(CommonInputDialogModel);
            }
        }

        public CommonInputDialogModel ViewModel
        {
            get
            {
                // A hard cast, so a data context of another type throws here instead of yielding
                // null.
                return (CommonInputDialogModel)DataContext;
            }
        }

        /// <summary>
        /// Use this for initialization.
        /// </summary>
        void OnStart()
        {
            // Rebinds whenever the data context changes, skipping a null context.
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
                    case "TitleText":
                        break;

                    case "DefaultText":
                        break;
                      
                    default:
                        break;
                }

            });

            // Binds at once if a context was already assigned when OnStart runs.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        #region TaskNavigation

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            ScreenSetting.SetDialogScale(this);

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            // ダイアログボタンにラベルをつける
            _decideButton.Label = TermDefinition.Common.Decide;
            // The close button also gets the cancel sound in place of its default confirm sound.
            _closeButton.Label = TermDefinition.Common.Close;
            // キャンセル音変更
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;

            _closeButton.Click.Subscribe(() =>
            {
                // Closes with no value, unlike the decide button, which passes the input text.
                Close();
            });
        }

        #endregion

        private void SetBindingThis(CommonInputDialogModel value)
        {
            _titleText.text = value.TitleText;
            // DefaultText only fills the placeholder, so it shows while the field is empty but is
            // not part of the returned text.
            _inputField.placeholder.GetComponent<Text>().text = value.DefaultText;

            // The click subscription is registered with DataContextDisposables together with the
            // rest of this context's binding.
            DataContextDisposables.Add(_decideButton.Click.Subscribe(() =>
            {
                // Returns whatever the field holds at the moment of the click as the dialog's
                // string result.
                Close(_inputField.text);
            }));
        }
    }

    /// <summary>
    /// CommonInputDialogにバインディングするモデルクラス.
    /// </summary>
    public class CommonInputDialogModel : BindableBase
    {
        /// <summary>
        /// Both values are set once here; their setters are private.
        /// </summary>
        public CommonInputDialogModel(string titleText, string defaultText)
        {
            TitleText = titleText;
            DefaultText = defaultText;
        }

        // タイトルテキスト
        public string TitleText { get; private set; }

        // フィールドの初期値
        public string DefaultText { get; private set; }
    }



}
