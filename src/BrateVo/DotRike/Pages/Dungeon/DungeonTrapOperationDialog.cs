/*
 * Shows a trap's icon, name and description and closes with the chosen TrapActionType. The close
 * button or gamepad B returns Close, and the use button or gamepad A returns Fire. Display values
 * are bound on start, on data-context change and on change of each trap property.
 */
using System;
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
    [DataContextType(typeof(DungeonTrapOperationDialogModel))]
    public class DungeonTrapOperationDialog : ResultDialogBase<TrapActionType>, IDataContextType, IAudioConsumer
    {
        /* Fields */

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Image _trapIconImage;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private CommonButton _closeButton;

        [SerializeField]
        private CommonButton _useButton;


        /* Properties */

        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonTrapOperationDialogModel); }
        }

        public DungeonTrapOperationDialogModel ViewModel
        {
            get { return (DungeonTrapOperationDialogModel)DataContext; }
        }


        /* Event Handlers */

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetTrapImageName(ViewModel?.TrapImageName);
                SetTrapName(ViewModel?.TrapName);
                SetTrapDescription(ViewModel?.TrapDescription);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Each property change updates only its own element.
                    case nameof(DungeonTrapOperationDialogModel.TrapImageName):
                        SetTrapImageName(ViewModel?.TrapImageName);
                        break;

                    case nameof(DungeonTrapOperationDialogModel.TrapName):
                        SetTrapName(ViewModel?.TrapName);
                        break;

                    case nameof(DungeonTrapOperationDialogModel.TrapDescription):
                        SetTrapDescription(ViewModel?.TrapDescription);
                        break;
                }
            });

            // Binds a model that was already set before the subscriptions existed.
            if (ViewModel != null)
            {
                SetTrapImageName(ViewModel?.TrapImageName);
                SetTrapName(ViewModel?.TrapName);
                SetTrapDescription(ViewModel?.TrapDescription);
            }

        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            _useButton.Label = TermDefinition.Common.Tread;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close(TrapActionType.Close));
            gamePadController.ClickButtonDown(GamePadController.Button.A, _useButton, Disposables, () => Close(TrapActionType.Fire));
        }

        private void SetTrapImageName(string value)
        {
            // The sprite path is built from the image name. For example, "01" gives
            // "Images/Trap/trap_01". A null name gives "Images/Trap/trap_".
            var path = $"Images/Trap/trap_{value}";
            _trapIconImage.SetSprite(AssetBundleAssetLoader.Load<Sprite>(path));
        }

        private void SetTrapName(string value)
        {
            _titleText.text = value;
        }

        private void SetTrapDescription(string value)
        {
            _descriptionText.text = value;
        }
    }
}
