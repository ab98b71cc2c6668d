/*
 * Shows the details of one dungeon in a confirmation dialog and closes with true when the player
 * decides or false when they go back. Values flow from DungeonDetailDialogModel along three paths
 * set up in OnStart: a full refresh when the data context is replaced, a single-value refresh when
 * the model names a changed property, and a one-time push if a model is already attached at start.
 * Each Set method writes one value into its Text or GameObject. StartInternal runs the base start,
 * then these bindings, then sets fixed labels, button sounds and the gamepad A and B shortcuts.
 */
using System;
using WelneLio;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(DungeonDetailDialogModel))]
    public class DungeonDetailDialog : ResultDialogBase<bool>
    {
        [SerializeField] Text _titleText;
        [SerializeField] Text _descriptionText;

        [SerializeField] Text _floorCountLabelText, _floorCountValueText;

        [SerializeField] Text _bringingItemLabelText, _bringingItemValueText;

        /// <summary>
        /// Shown or hidden as one unit by SetDungeonRecordGroupEnabled; the model reports false for
        /// puzzle dungeons.
        /// </summary>
        [SerializeField] GameObject _recordGroup;

        [SerializeField] Text _clearCountLabelText, _clearCountValueText;
        [SerializeField] Text _totalPlayCountLabelText, _totalPlayCountValueText;
        

        [SerializeField] CommonButton _backButton;
        [SerializeField] CommonButton _decideButton;

        public DungeonDetailDialogModel ViewModel => (DungeonDetailDialogModel) DataContext;

        /// <summary>
        /// Subscribing first and then pushing the current values covers both a model that is
        /// attached before start and one that is attached or changed later.
        /// </summary>
        void OnStart()
        {
            // Model->View
            this.DataContextChanged.Subscribe(dc =>
            {
                // A cleared data context returns early, so the previous texts stay on screen
                // rather than being blanked.
                if (ViewModel == null) return;
                SetDungeonName(ViewModel?.DungeonName);
                SetDungeonDescription(ViewModel?.DungeonDescription);
                SetDungeonFloorCount(ViewModel?.DungeonFloorCount ?? 0);
                SetDungeonAchievedCount(ViewModel?.DungeonAchievedCount ?? 0);
                SetDungeonTotalPlayCount(ViewModel?.DungeonTotalPlayCount ?? 0);
                SetDungeonRecordGroupEnabled(ViewModel?.DungeonRecordGroupEnabled ?? false);
                SetCanBringItem(ViewModel?.CanBringItem ?? false);

            });
            // Refreshes only the view element whose model property was named; any other property
            // name falls through the switch and changes nothing.
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                 switch (value.EventArgs.PropertyName)
                 {
                     case nameof(ViewModel.DungeonName):
                         SetDungeonName(ViewModel?.DungeonName);
                         break;
                     case nameof(ViewModel.DungeonDescription):
                         SetDungeonDescription(ViewModel?.DungeonDescription);
                         break;
                     case nameof(ViewModel.DungeonFloorCount):
                         SetDungeonFloorCount(ViewModel?.DungeonFloorCount ?? 0);
                         break;
                     case nameof(ViewModel.DungeonAchievedCount):
                         SetDungeonAchievedCount(ViewModel?.DungeonAchievedCount ?? 0);
                         break;
                     case nameof(ViewModel.DungeonTotalPlayCount):
                         SetDungeonTotalPlayCount(ViewModel?.DungeonTotalPlayCount ?? 0);
                         break;
                     case nameof(ViewModel.DungeonRecordGroupEnabled):
                         SetDungeonRecordGroupEnabled(ViewModel?.DungeonRecordGroupEnabled ?? false);
                         break;
                     case nameof(ViewModel.CanBringItem):
                         SetCanBringItem(ViewModel?.CanBringItem ?? false);
                         break;
                }
            });

            // Pushes the current values once for a model that is already attached when the dialog
            // starts.
            if (ViewModel != null)
            {

                SetDungeonName(ViewModel?.DungeonName);
                SetDungeonDescription(ViewModel?.DungeonDescription);
                SetDungeonFloorCount(ViewModel?.DungeonFloorCount ?? 0);
                SetDungeonAchievedCount(ViewModel?.DungeonAchievedCount ?? 0);
                SetDungeonTotalPlayCount(ViewModel?.DungeonTotalPlayCount ?? 0);
                SetDungeonRecordGroupEnabled(ViewModel?.DungeonRecordGroupEnabled ?? false);
                SetCanBringItem(ViewModel?.CanBringItem ?? false);
            }
        }




        /// <summary>
        /// The base start runs first, then the bindings; after that the dialog is scaled, the open
        /// sound plays, and the fixed texts and inputs are configured.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.SetDialogScale();
            this.Play(SoundEffects.SystemOpenDialog);

            // Bindings.
            _floorCountLabelText.text = TermDefinition.DungeonDetailDialog.FloorCountLabel;
            _bringingItemLabelText.text = TermDefinition.DungeonDetailDialog.BringingItemLabel;
            _clearCountLabelText.text = TermDefinition.DungeonDetailDialog.ClearCountLabel;
            _totalPlayCountLabelText.text = TermDefinition.DungeonDetailDialog.TotalPlayCountLabel;

            _decideButton.Label = TermDefinition.Common.Confirmation;
            _backButton.Label = TermDefinition.Common.Back;

            _decideButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;

            // Gamepad A works like the decide button and closes with true, and B works like the
            // back button and closes with false; both registrations are tracked in Disposables.
            // The dungeon selection dialog reads this bool, and only true makes it close with the
            // chosen dungeon.
            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.Button.A, _decideButton, Disposables,
                () => Close(true));
            gamePadController.ClickButtonDown(GamePadController.Button.B, _backButton, Disposables,
                () => Close(false));
        }

        void SetDungeonName(string value)
        {
            _titleText.text = value;
        }

        void SetDungeonFloorCount(int value)
        {
            // The floor count is the single argument to the format string.
            _floorCountValueText.text = string.Format(TermDefinition.CharacterSelectionDialog.DungeonFloorCountFormat, value);
        }

        void SetDungeonDescription(string value)
        {
            _descriptionText.text = value;
        }

        void SetDungeonAchievedCount(int value)
        {
            // Both record counts go through ToSeparateString and then the shared count format, so
            // clear and play counts render in the same way.
            _clearCountValueText.text =
                string.Format(TermDefinition.Common.CountFormat, value.ToSeparateString());
        }
        void SetDungeonTotalPlayCount(int value)
        {
            _totalPlayCountValueText.text = 
                string.Format(TermDefinition.Common.CountFormat, value.ToSeparateString());
        }

        void SetCanBringItem(bool value)
        {
            // Shows one of two fixed terms instead of the raw boolean.
            _bringingItemValueText.text =
                value ? TermDefinition.DungeonDetailDialog.CanBringItem : TermDefinition.DungeonDetailDialog.CanNotBringItem;
        }

        void SetDungeonRecordGroupEnabled(bool value)
        {
            // SetActive on the group hides or shows everything under it at once.
            _recordGroup.SetActive(value);
        }
    }
}
