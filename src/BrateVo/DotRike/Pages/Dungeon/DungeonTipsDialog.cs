/*
 * Shows a tip with a title and description and closes with a bool? result. Confirming returns the
 * suppression toggle's state, and backing out returns null. A cancellable tip shows an OK/Back
 * pair, while otherwise a single close button is shown. A suppressible tip also shows a toggle
 * whose value is kept in _isSelected. Button and toggle bindings go into DataContextDisposables,
 * tying them to the current data context. On awake the dialog's background is made partly
 * transparent when other dialogs exist.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using InGame;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonTipsDialogModel))]
    public class DungeonTipsDialog : ResultDialogBase<bool?>, IDataContextType, IAudioConsumer
    {
        /* Fields */

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private GameObject _groupOkBack;

        [SerializeField]
        private GameObject _groupClose;

        [SerializeField]
        private CommonToggle _toggle;

        [SerializeField]
        private Text _suppressText;

        [SerializeField]
        private CommonButton _okButton;

        [SerializeField]
        private CommonButton _backButton;

        [SerializeField]
        private CommonButton _closeButton;

        /// <summary>
        /// Starts false and changes only through the suppression toggle. A non-suppressible tip
        /// therefore always confirms with false.
        /// </summary>
        private bool _isSelected;


        /* Properties */

        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonTipsDialogModel); }
        }

        public DungeonTipsDialogModel ViewModel
        {
            get { return (DungeonTipsDialogModel)DataContext; }
        }


        /* Event Handlers */

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetBindingThis(ViewModel);
            });
            // No property is handled, so only a data-context change rebinds.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {

                }
            });

            if (ViewModel != null)
                SetBindingThis(ViewModel);
        }

        protected override void AwakeInternal()
        {
            base.AwakeInternal();

            // 他ダイアログ下にあるとき
            if (FindObjectsOfType<DialogBase>().Length >= 2)
            {
                // The Image component is optional. Without one, nothing is dimmed.
                var image = GetComponent<Image>();
                if (image != null)
                {
                    // Color is a struct, so it is copied, its alpha changed, and then assigned
                    // back. Changing image.color.a directly would not compile.
                    var color = image.color;
                    color.a = 0.65625f;
                    image.color = color;
                }
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);
        }

        private void SetBindingThis(DungeonTipsDialogModel value)
        {
            _titleText.text = value.Title;
            _descriptionText.text = value.Description;

            // All four bindings below use this controller. Nothing in this method checks whether
            // it is null.
            var gamePadController = this.GetDataBagValue<GamePadController>();
            if (value.IsCancellable)
            {
                _groupOkBack.SetActive(true);
                _groupClose.SetActive(false);
                _okButton.Label = TermDefinition.Common.Decide;
                _backButton.Label = TermDefinition.Common.Back;
                _backButton.Sound = SoundEffects.SystemCancel;
                // Gamepad A confirms with the toggle state, and gamepad B backs out with null.
                gamePadController.ClickButtonDown(GamePadController.Button.A, _okButton, DataContextDisposables, () => Close(_isSelected));
                gamePadController.ClickButtonDown(GamePadController.Button.B, _backButton, DataContextDisposables, () => Close(null));
            }
            else
            {
                _groupOkBack.SetActive(false);
                _groupClose.SetActive(true);
                _closeButton.Label = TermDefinition.Common.Close;
                _closeButton.Sound = SoundEffects.SystemCancel;
                // Even with a single close button, A and a click return the toggle state. Only
                // gamepad B, bound through ButtonDown, returns null.
                gamePadController.ClickButtonDown(GamePadController.Button.A, _closeButton, DataContextDisposables, () => Close(_isSelected));
                gamePadController.ButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(null), false);
            }

            // When the tip is not suppressible, this code neither shows nor hides the toggle's
            // parent.
            if (value.IsSuppressible)
            {
                _toggle.Sound = SoundEffects.SystemSelect;
                _toggle.transform.parent.gameObject.SetActive(true);
                _suppressText.text = TermDefinition.DungeonTipsDialog.Suppression;

                // The subscription lives in DataContextDisposables, so it is tied to the current
                // data context.
                DataContextDisposables.Add(_toggle.IsOnChanged.Subscribe(isOn =>
                {
                    _isSelected = isOn;
                }));
            }
        }
    }
}
