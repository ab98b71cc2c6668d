/*
 * Shows the result of an expedition in a dialog with a fixed title and a close button, and plays
 * the open-dialog sound when it starts. OnStart hooks data context changes to SetBindingThis and
 * applies an already-set model at once. Change notices for RewardItem and ResultType arrive but
 * trigger nothing. Gamepad A, bound as a click on the close button, and gamepad B both close the
 * dialog without a result argument, and both subscriptions are held in Disposables.
 */
using System;
using System.Reactive.Linq;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;
using ResultType = BrateVo.DotRike.Pages.Home.ResultType;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ExpeditionResultDialogModel))]
    public partial class ExpeditionResultDialog : ResultDialogBase<string>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private GameObject _specialEffect;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(ExpeditionResultDialogModel); }
        }

        public ExpeditionResultDialogModel ViewModel
        {
            get { return (ExpeditionResultDialogModel)DataContext; }
        }

        /// <summary>
        /// Rebinding happens only when the context itself changes; property notices leave the
        /// display as it is.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
            {
                if (ViewModel is null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.RewardItem):
                        break;

                    case nameof(ViewModel.ResultType):
                        break;

                }
            });

            if (!(ViewModel is null))
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            ScreenSetting.SetDialogScale(this);

            // 音を鳴らす
            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.ExpeditionResultDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();

            gamePadController.ClickButtonDown(GamePadController.Button.A, _closeButton, Disposables, () =>
            {
                Close();
            });

            // B uses ButtonDown rather than ClickButtonDown and passes false as its last argument;
            // its handler still only closes the dialog.
            gamePadController.ButtonDown(GamePadController.Button.B, _closeButton, Disposables, () =>
            {
                Close();
            }, false);
        }
    }
}
