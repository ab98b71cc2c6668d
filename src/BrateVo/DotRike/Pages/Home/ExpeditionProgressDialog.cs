/*
 * Shows an expedition's progress as a dialog with a title, the remaining time and a rendered
 * character, and closes with true when the complete button or gamepad A is used, or through
 * Close() with no argument on the close button or B. StartInternal reads the render view from the
 * data bag, then OnStart binds to the view model so the character, title and time follow it. The
 * character lives in _character and is disposed on destroy.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ExpeditionProgressDialogModel))]
    public class ExpeditionProgressDialog : ResultDialogBase<bool>, IDataContextType
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private RawImage _characterRenderRawImage;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private Text _remainderTimeText;

        [SerializeField]
        private CommonButton _closeButton;

        [SerializeField]
        private CommonButton _completeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(ExpeditionProgressDialogModel); }
        }

        public ExpeditionProgressDialogModel ViewModel
        {
            get { return (ExpeditionProgressDialogModel)DataContext; }
        }

        private void OnStart()
        {
            // Each newly assigned data context rebuilds the character and refreshes both texts; a
            // null context is ignored.
            DataContextChanged
                .Subscribe(dc =>
            {
                if (ViewModel is null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetReminderTime(ViewModel is null ? default : ViewModel.ReminderTime);
                SetExpeditionName(ViewModel is null ? default : ViewModel.ExpeditionName);
            });

            // Only the changed text is refreshed; an ExpeditionCharacter change does nothing, so
            // the character is built only at start or when the data context changes.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ReminderTime):
                        SetReminderTime(ViewModel is null ? default : ViewModel.ReminderTime);
                        break;

                    case nameof(ViewModel.ExpeditionName):
                        SetExpeditionName(ViewModel is null ? default : ViewModel.ExpeditionName);
                        break;

                    case nameof(ViewModel.ExpeditionCharacter):
                        break;

                }
            });

            // Applies a model that was already set before these subscriptions were made.
            if (!(ViewModel is null))
            {
                SetBindingThis(ViewModel);
                SetReminderTime(ViewModel is null ? default : ViewModel.ReminderTime);
                SetExpeditionName(ViewModel is null ? default : ViewModel.ExpeditionName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // Must run before OnStart, because CreateCharacter parents and positions the character
            // with this view.
            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");

            // Disposes any character that already exists before OnStart builds a new one.
            HideCharacter();
            OnStart();

            ScreenSetting.SetDialogScale(this);

            _descriptionText.text = TermDefinition.ExpeditionProgressDialog.Description;
            _completeButton.Label = TermDefinition.ExpeditionProgressDialog.Complete;
            var gamePadController = this.GetDataBagValue<GamePadController>();

            // A acts on the complete button and closes with true; the subscription is registered
            // on Disposables.
            gamePadController.ClickButtonDown(GamePadController.Button.A, _completeButton, Disposables, () =>
            {
                Close(true);
            });

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            // B acts on the close button and closes without passing a result.
            gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () =>
            {
                Close();
            });
        }

        private Transform _spriteStudioView;
        private InGame.SSCharacter _character;

        private void SetBindingThis(ExpeditionProgressDialogModel value)
        {
            CreateCharacter(value.ExpeditionCharacter);
        }

        private void SetExpeditionName(string value)
        {
            _titleText.text = value;
        }

        private void SetReminderTime(TimeSpan value)
        {
            // A negative time leaves the previous text in place and hides the complete button. For
            // example, -1 second hides it, and a later non-negative value does not show it again.
            if (value >= TimeSpan.Zero)
            {
                _remainderTimeText.text = string.Format(TermDefinition.ExpeditionProgressDialog.RemainderTimeFormat, value.Format());
            }

            if (_completeButton.gameObject.activeInHierarchy && value < TimeSpan.Zero)
            {
                _completeButton.gameObject.SetActive(false);
            }
        }

        private void CreateCharacter(ExpeditionCharacter expeditionCharacter)
        {
            // The image stays hidden until the character has had a frame to set up.
            _characterRenderRawImage.gameObject.SetActive(false);

            int imageId = 0;
            InGame.CharacterType type = InGame.CharacterType.HomeNpc;
            // Slash uses its master's ImageId as a HomePlayer. Mob uses image 0 and Boss uses
            // image 1, both as HomeNpc. Any other type keeps the defaults, 0 and HomeNpc.
            switch (expeditionCharacter.CharacterType)
            {
                case ExpeditionCharacterType.Slash:
                    imageId = expeditionCharacter.CharacterMaster.ImageId;
                    type = InGame.CharacterType.HomePlayer;
                    break;
                case ExpeditionCharacterType.Mob:
                    imageId = 0;
                    type = InGame.CharacterType.HomeNpc;
                    break;
                case ExpeditionCharacterType.Boss:
                    imageId = 1;
                    type = InGame.CharacterType.HomeNpc;
                    break;
            }

            _character = InGame.SSCharacter.Create(type, imageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);
            _character.PlayWalk(Dir.D, 1, false);

            // One frame after creation, a player character has its weapon and shield removed, and
            // then the render image is shown.
            TaskHelper.DelayFrame(1)
                .OnSuccess(() =>
                {
                    if (type == InGame.CharacterType.HomePlayer)
                    {
                        _character.RemoveWeapon();
                        _character.RemoveShield();
                    }

                    _characterRenderRawImage.gameObject.SetActive(true);
                })
                .FireAndForget();
        }

        protected override void OnDestroyInternal()
        {
            // Releases the character before the base teardown runs.
            HideCharacter();
            base.OnDestroyInternal();
        }

        /// <summary>
        /// スプライトスタジオを隠す
        /// </summary>
        private void HideCharacter()
        {
            // Hides the character and then disposes it; when no character was created, nothing
            // happens.
            if (_character != null)
            {
                _character.Visible = false;
                _character.Dispose();
            }
        }

    }
}
