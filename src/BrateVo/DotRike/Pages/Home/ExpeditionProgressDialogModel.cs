/*
 * Feeds the progress dialog. The expedition name and character are read straight from
 * CurrentExpedition and raise no change notices. The remaining time is copied from
 * CurrentExpedition every second once the model is first attached, and SetProperty announces it
 * with a cached event-args instance.
 */
using System;
using WelneLio.ComponentModel;
using System.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class ExpeditionProgressDialogModel : DisposeOnDetachingBindableBase
    {
        struct NotifyRecord
        {
            public TimeSpan ReminderTime;
        }

        private static readonly PropertyChangedEventArgs ReminderTimeProperty = new PropertyChangedEventArgs(nameof(ReminderTime));

        private NotifyRecord _value;

        private CurrentExpedition _currentExpedition;

        public ExpeditionProgressDialogModel(CurrentExpedition currentExpedition)
        {
            _currentExpedition = currentExpedition;
        }

        public TimeSpan ReminderTime
        {
            get { return _value.ReminderTime; }
            set { SetProperty(ref _value.ReminderTime, value, ReminderTimeProperty); }
        }

        public string ExpeditionName
        {
            get { return _currentExpedition.ExpeditionMaster.Name; }
        }

        public ExpeditionCharacter ExpeditionCharacter
        {
            get { return _currentExpedition.Character; }
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();
            // The one-second interval starts only on first attach, so ReminderTime holds the
            // struct default of zero until UpdateLoop first runs.
            AddIntervalUpdate(UpdateLoop, TimeSpan.FromSeconds(1));
        }

        private void UpdateLoop()
        {
            ReminderTime = _currentExpedition.RemainingTime;
        }
    }
}
