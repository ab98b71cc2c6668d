/*
 * Shows a dialog for browsing characters one at a time, comparing the selected one's stats with a
 * base character, and then either choosing it or unlocking it. StartInternal reads the
 * SpriteStudio view from the data bag and calls OnStart. OnStart subscribes to data-context and
 * property changes and pushes the view model's BaseAndSelectedContent and next/prev flags into the
 * UI. Each content refresh disposes the previous sprite character, refills texts and buttons, and
 * rebuilds the drama actor image. It also rebuilds the sprite character, whose weapon and shield
 * are applied one frame later by a coroutine.
 */
using System;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using BrateVo.DotRike;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(CharacterSelectionDialogModel))]
    public class CharacterSelectionDialog : ResultDialogBase<int?>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private GameObject _dramaActorContainer;
        [SerializeField]
        private RawImage _characterRenderRawImage;
        [SerializeField]
        private CommonButton _prevButton;
        [SerializeField]
        private CommonButton _nextButton;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        private Text _hpLabelText;
        [SerializeField]
        private Text _hpValueText;
        [SerializeField]
        private Text _powerLabelText;
        [SerializeField]
        private Text _powerValueText;
        [SerializeField]
        private Text _itemCountLabelText;
        [SerializeField]
        private Text _itemCountValueText;
        [SerializeField]
        private Text _crystalCountLabelText;
        [SerializeField]
        private Text _crystalCountValueText;
        [SerializeField]
        private Text _abilityText;
        [SerializeField]
        private CommonButton _backButton;
        [SerializeField]
        private CommonButton _changeButton;
        [SerializeField]
        private CommonButton _unlockButton;

        /// <summary>
        /// Parent and position for the sprite character. It is read in StartInternal before OnStart
        /// can trigger the first character creation.
        /// </summary>
        private Transform _spriteStudioView;
        /// <summary>
        /// The current sprite character. HideCharacter disposes it on every content refresh and on
        /// destroy, and the coroutine replaces it.
        /// </summary>
        private SSCharacter _character;
        /// <summary>
        /// The current drama actor view. CreateDramaCharacter destroys it before creating the next
        /// one.
        /// </summary>
        private GameObject _actorObject;

        Type IDataContextType.DataContextType
        {
            get { return typeof(CharacterSelectionDialogModel); }
        }

        public CharacterSelectionDialogModel ViewModel
        {
            get { return (CharacterSelectionDialogModel)DataContext; }
        }

        private void OnStart()
        {
            // When the data context is replaced, the gamepad handlers are bound to the new model
            // and the UI is refreshed. The early return means the ternaries below always see a
            // non-null ViewModel.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetBaseAndSelectedContent(ViewModel == null ? null : ViewModel.BaseAndSelectedContent);
                SetCanSelectNext(ViewModel == null ? false : ViewModel.CanSelectNext);
                SetCanSelectPrev(ViewModel == null ? false : ViewModel.CanSelectPrev);
            });
            // Only BaseAndSelectedContent, CanSelectNext and CanSelectPrev update the UI. Every
            // other property name, including EquipedWeapon and EquipedShield, is ignored here.
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels":
                        break;
                    case "BaseAndSelectedContent":
                        SetBaseAndSelectedContent(ViewModel == null ? null : ViewModel.BaseAndSelectedContent);
                        break;
                    case "EquipedWeapon":
                        break;
                    case "EquipedShield":
                        break;
                    case "CanSelectNext":
                        SetCanSelectNext(ViewModel == null ? false : ViewModel.CanSelectNext);
                        break;
                    case "CanSelectPrev":
                        SetCanSelectPrev(ViewModel == null ? false : ViewModel.CanSelectPrev);
                        break;
                    case "DungeonAchievedCount":
                        break;
                    case "DungeonTotalPlayCount":
                        break;
                    default:
                        break;
                }
            });
            // Covers a data context that was already set before the subscriptions above existed.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetBaseAndSelectedContent(ViewModel == null ? null : ViewModel.BaseAndSelectedContent);
                SetCanSelectNext(ViewModel == null ? false : ViewModel.CanSelectNext);
                SetCanSelectPrev(ViewModel == null ? false : ViewModel.CanSelectPrev);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            // Must run before OnStart, because OnStart may create the sprite character immediately
            // and that creation uses this view.
            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");
            OnStart();

            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _hpLabelText.text = TermDefinition.AdventureResultDetailDialog.HP;
            _powerLabelText.text = TermDefinition.AdventureResultDetailDialog.Power;
            _itemCountLabelText.text = TermDefinition.CharacterSelectionDialog.ItemMaxCount;
            _crystalCountLabelText.text = TermDefinition.CharacterSelectionDialog.CrystalMaxCount;

            _backButton.Label = TermDefinition.Common.Back;

            _changeButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(CharacterSelectionDialogModel value)
        {
            // Every handler below is registered with DataContextDisposables, and each captures
            // this specific model instance as value.
            var controller = this.GetDataBagValue<GamePadController>();
            controller.ClickButtonDown(GamePadController.Button.B, _backButton, DataContextDisposables, () =>
            {
                Close();
            }, true);

            controller.ClickButtonDown(GamePadController.Button.Right, _nextButton, DataContextDisposables, () =>
            {
                value.SelectNextCharacter();
            }, true);

            controller.ClickButtonDown(GamePadController.Button.Left, _prevButton, DataContextDisposables, () =>
            {
                value.SelectPrevCharacter();
            }, true);

            // Both this handler and the one for _changeButton use the A button.
            // SetBaseAndSelectedContent activates only one of the two buttons for any given
            // selection.
            controller.ClickButtonDown(GamePadController.Button.A, _unlockButton, DataContextDisposables, () =>
            {
                var selected = value.BaseAndSelectedContent.Item2;
                // A paid character opens a purchase dialog for its product. Any other locked
                // character only shows its master unlock message.
                if (selected.Paid != null)
                {
                    var product = selected.Paid.ProductMaster;
                    var model = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(
                        product,
                        TermDefinition.PurchaseDialog.ConfirmPurchaseCharacterMessageFormat,
                        TermDefinition.PurchaseDialog.CompletedPurchaseCharacterMessageFormat
                    );
                    this.GetDialogGroup().ShowAsync(model);
                }
                else
                {
                    this.GetDialogGroup().ShowAsync(selected.Master.UnlockMessage);
                }
            }, true);

            controller.ClickButtonDown(GamePadController.Button.A, _changeButton, DataContextDisposables, () =>
            {
                // Closes with the selected character's master Id as the dialog result.
                Close(value.BaseAndSelectedContent.Item2.Master.Id);
            }, true);
        }

        private void SetBaseAndSelectedContent(Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> value)
        {
            HideCharacter();

            // A null selection means there is nothing to choose, so both action buttons are
            // hidden. The title and stat texts keep whatever they showed before.
            if (value.Item2 == null)
            {
                _descriptionText.text = TermDefinition.CharacterSelectionDialog.ThereAreNoSelectableCharacters;
                _changeButton.gameObject.SetActive(false);
                _unlockButton.gameObject.SetActive(false);
                return;
            }

            var baseValue = value.Item1;
            var selectedContent = value.Item2;
            _titleText.text = selectedContent.CharacterName;
            _descriptionText.text = selectedContent.Description;

            // The change button appears only for unlocked characters. It is disabled, with the
            // Choosing label, when the selection equals the base content under !=.
            _changeButton.gameObject.SetActive(selectedContent.IsUnLockd);
            if (selectedContent.IsUnLockd)
            {
                _changeButton.Interactable = baseValue != selectedContent;
                _changeButton.Label = baseValue != selectedContent ? TermDefinition.Common.Change : TermDefinition.CharacterSelectionDialog.Choosing;
            }

            _unlockButton.Label = TermDefinition.CharacterSelectionDialog.Unlock;
            // The unlock button is shown exactly when the change button is hidden.
            _unlockButton.gameObject.SetActive(!selectedContent.IsUnLockd);

            // Each stat shows the selected character's value, marked with its difference from the
            // base character's value.
            _hpValueText.text = GetCharacterStatusText(baseValue.Master.InitialHp, selectedContent.Master.InitialHp);
            _powerValueText.text = GetCharacterStatusText(baseValue.Master.Power, selectedContent.Master.Power);
            _itemCountValueText.text = GetCharacterStatusText(baseValue.Master.ItemMaxCount, selectedContent.Master.ItemMaxCount);
            _crystalCountValueText.text = GetCharacterStatusText(baseValue.Master.CrystalMaxCount, selectedContent.Master.CrystalMaxCount);

            var ability = selectedContent.Ability;
            // A selection without an ability is shown with the None term inside AbilityFormat.
            _abilityText.text = string.Format(TermDefinition.CharacterSelectionDialog.AbilityFormat, ability != null ? ability.GetAbilityText(true) : TermDefinition.Common.None);

            // Rebuilds the visuals from ViewModel, not from the tuple passed in.
            CreateCharacter(ViewModel);
        }

        /// <summary>
        /// Example: base 100, selected 120 gives "120 (+20)" with +20 in the positive color. Base
        /// 100, selected 80 gives "80 (-20)" in the negative color. Equal values give just "100".
        /// </summary>
        private string GetCharacterStatusText(int srcVale, int distVale)
        {
            var diff = distVale - srcVale;
            if (diff == 0)
            {
                return string.Format("{0}", srcVale);
            }
            // The format "+#;-#;" adds the sign explicitly. Its empty zero section never applies,
            // because a zero diff has already returned above.
            return string.Format("{0} ({1})", distVale, (diff.ToString("+#;-#;")).ToRichText(diff > 0 ? ColorConstants.PositiveColor : ColorConstants.NegativeColor));
        }

        private void CreateCharacter(CharacterSelectionDialogModel vm)
        {
            if (vm == null)
            {
                return;
            }

            CreateDramaCharacter(vm);

            // The sprite character is built in a coroutine run on this game object. Its task is
            // not awaited.
            TaskHelper.StartCoroutine(CreateSSCharacterIterator(ViewModel), this.gameObject).FireAndForget();
        }

        private void CreateDramaCharacter(CharacterSelectionDialogModel vm)
        {
            if (_actorObject != null)
            {
                AsyncFrameworkElement.Destroy(_actorObject);
            }

            var path = vm.BaseAndSelectedContent.Item2.ActorPath;
            _actorObject = UnityUtils.CreateUIView(path, _dramaActorContainer);

            // マスターテーブルのバストの位置がずれているのでオフセットする
            var images = _actorObject.GetComponentsInChildren<Image>(true);
            // Prefers a child image whose name contains "Face" and falls back to the last image
            // found, including inactive ones.
            var face = images.Where(x => x.name.Contains("Face")).FirstOrDefault();
            if (face == null)
            {
                face = images.LastOrDefault();
            }
            // Moves the actor so the face lands on the container's origin. For example, a face at
            // (30, -50) puts the actor at (-30, 50).
            _actorObject.transform.localPosition = -face.transform.localPosition;
            _actorObject.transform.localScale = Vector3.one;
        }

        private System.Collections.IEnumerator CreateSSCharacterIterator(CharacterSelectionDialogModel vm)
        {
            // The render image stays hidden until the character exists and its equipment has been
            // applied.
            _characterRenderRawImage.gameObject.SetActive(false);

            _character = SSCharacter.Create(CharacterType.HomePlayer, vm.BaseAndSelectedContent.Item2.ImageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);

            // Waits one frame after creation before equipping.
            yield return null;

            UpdateEquipment(vm);

            _characterRenderRawImage.gameObject.SetActive(true);
        }

        private void UpdateEquipment(CharacterSelectionDialogModel vm)
        {
            // A null weapon or shield removes the item. Otherwise the item is equipped by its item
            // master's ImageId.
            if (vm.EquipedWeapon == null)
            {
                _character.RemoveWeapon();
            }
            else
            {
                _character.EquipWeapon(vm.EquipedWeapon.ItemMaster.ImageId);
            }

            if (vm.EquipedShield == null)
            {
                _character.RemoveShield();
            }
            else
            {
                _character.EquipShield(vm.EquipedShield.ItemMaster.ImageId);
            }
        }

        protected override void OnDestroyInternal()
        {
            // Disposes the sprite character before the base class teardown runs.
            HideCharacter();

            base.OnDestroyInternal();
        }

        void HideCharacter()
        {
            if (_character != null)
            {
                // Hides the character before disposing it. The null check makes a call before any
                // character exists do nothing.
                _character.Visible = false;
                _character.Dispose();
            }
        }

        private void SetCanSelectNext(bool value)
        {
            // Mirrors the view model's CanSelectNext flag, which also decides whether the Right
            // gamepad button's target is usable.
            _nextButton.Interactable = value;
        }

        private void SetCanSelectPrev(bool value)
        {
            // Mirrors the view model's CanSelectPrev flag, the counterpart used by the Left
            // gamepad button.
            _prevButton.Interactable = value;
        }
    }
}
