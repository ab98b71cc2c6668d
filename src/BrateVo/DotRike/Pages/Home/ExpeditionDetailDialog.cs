/*
 * Shows an expedition's name, description, required time and ticket cost, and closes with true on
 * decide or false on back. All values are written in one SetBindingThis call, which runs when a
 * data context is bound or at start if one is already attached. The property-change handler has no
 * cases, so later model changes do not refresh the view. StartInternal then sets the fixed labels,
 * button sounds and gamepad A and B shortcuts.
 */
using System;
using System.ComponentModel;
using WelneLio;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ExpeditionDetailDialogModel))]
    public class ExpeditionDetailDialog : ResultDialogBase<bool>
    {
        [SerializeField] Text _titleText;

        [SerializeField] Text _timeLabelText;
        [SerializeField] Text _timeValueText;

        [SerializeField] Text _ticketLabelText;
        [SerializeField] Text _ticketValueText;
 
        [SerializeField] Text _descriptionText;
        
        [SerializeField] CommonButton _backButton;
        [SerializeField] CommonButton _decideButton;

        public ExpeditionDetailDialogModel ViewModel => (ExpeditionDetailDialogModel) DataContext;

        void OnStart()
        {
            // Model->View
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }



        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.SetDialogScale();
            this.Play(SoundEffects.SystemOpenDialog);

            // Bindings.
            _timeLabelText.text = TermDefinition.ExpeditionDetailDialog.RequiredTime;
            _ticketLabelText.text = TermDefinition.ExpeditionDetailDialog.RequiredTicketCounts;

            _decideButton.Label = TermDefinition.Common.Decide;
            _backButton.Label = TermDefinition.Common.Back;

            _decideButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            // A closes with true and B with false, matching the on-screen decide and back buttons;
            // both registrations are tracked in Disposables.
            gamePadController.ClickButtonDown(GamePadController.Button.A, _decideButton, Disposables,
                () => Close(true));
           
            gamePadController.ClickButtonDown(GamePadController.Button.B, _backButton, Disposables,
                () => Close(false));
        }

        void SetBindingThis(ExpeditionDetailDialogModel value)
        {
            _titleText.text = value.Name;
            _descriptionText.text = value.Description;
            _timeValueText.text = value.NecessaryTime.FormatDigital();
            // A zero ticket cost shows a fixed term instead of the digit. For example, 0 shows the
            // no-tickets text, while 3 shows "3".
            _ticketValueText.text = value.RequiredTicketCount == 0 ? TermDefinition.ExpeditionDetailDialog.NoTicketsRequired : value.RequiredTicketCount.ToString();
        }
        }
}
