/*
 * Asks where to start a dungeon, from the first floor or from a saved checkpoint, and returns a
 * nullable bool. A on the first-floor button closes with false, and B on the back button closes
 * without a value. Y on the checkpoint button first plays a suppressible tip and closes with true
 * only if that call reports true. Static labels and sounds are set once at start, while the title,
 * checkpoint floor and start level come from the bound DungeonCheckpointDialogModel and are
 * applied again on each DataContext change.
 */
using System;
using WelneLio.UI.Controls;
using WelneLio;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using System.ComponentModel;
using GeneratedCommon.Tasks;
using System.Threading.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(DungeonCheckpointDialogModel))]
    public class DungeonCheckpointDialog : ResultDialogBase<bool?>, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private Text _startLevelText;

        [SerializeField]
        private Text _firstFloorHeaderText;

        [SerializeField]
        private CommonButton _firstFloorStartButton;

        [SerializeField]
        private Text _checkpointHeaderText;

        [SerializeField]
        private CommonButton _checkpointStartButton;
        
        [SerializeField]
        private CommonButton _backButton;

        Type IDataContextType.DataContextType
        {
            get
            {
                return typeof(DungeonCheckpointDialogModel);
            }
        }

        public DungeonCheckpointDialogModel ViewModel
        {
            get
            {
                return (DungeonCheckpointDialogModel)this.DataContext;
            }
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                this.SetBindingThis(ViewModel);
            });
            
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Checkpoint":
                        break;
                }
            });

            if (this.ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // When a DataContext is already present, OnStart applies its checkpoint binding before
            // the static labels and gamepad bindings below.
            this.OnStart();
            
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _descriptionText.text = TermDefinition.DungeonCheckpointDialog.Description;
            _firstFloorHeaderText.text = TermDefinition.DungeonCheckpointDialog.FirstFloor;
            _checkpointHeaderText.text = TermDefinition.Common.Checkpoint;
            _firstFloorStartButton.Label = TermDefinition.DungeonCheckpointDialog.FirstFloorStart;
            _backButton.Label = TermDefinition.Common.Back;
            _firstFloorStartButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;
            
            var gamePad = GetDataBagValue<GamePadController>();
            // These bindings live in Disposables for the dialog's lifetime, unlike the checkpoint
            // binding, which is tied to the DataContext.
            gamePad.ClickButtonDown(GamePadController.Button.A, _firstFloorStartButton, Disposables, () => Close(false));
            gamePad.ClickButtonDown(GamePadController.Button.B, _backButton, Disposables, () => Close());
        }

        private void SetBindingThis(DungeonCheckpointDialogModel value)
        {
            _titleText.text = value.Title;
            // The checkpoint's floor number and starting player level are inserted into localized
            // format strings.
            _checkpointStartButton.Label = string.Format(TermDefinition.DungeonCheckpointDialog.CheckpointStartFormat, value.Checkpoint.FloorNumber);
            _startLevelText.text = string.Format(TermDefinition.DungeonCheckpointDialog.StartLevelFormat, value.Checkpoint.StartPlayerLevel);
            
            var gamePad = GetDataBagValue<GamePadController>();
            // Registered under DataContextDisposables, so binding a new model releases the
            // previous Y binding; ConfirmAsync runs without being awaited.
            gamePad.ClickButtonDown(GamePadController.Button.Y, _checkpointStartButton, DataContextDisposables, () => ConfirmAsync().FireAndForget());
        }

        private Task ConfirmAsync()
        {
            var helpManager = GetDataBagValue<HelpManager>();
            // Continues only after the tips call succeeds; a false result leaves the dialog open.
            return helpManager.PlaySuppressibleTipsAsync(7200, true).OnSuccess(r =>
            {
                if (r)
                    Close(true);
            });
        }
    }
}
