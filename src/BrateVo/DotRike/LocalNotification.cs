/*
 * Wraps the Android notifier and ties it to game state. On construction it clears the badge, and
 * it clears it again whenever the app pauses, quits or resumes. When the push-notification option
 * changes, it schedules or cancels the alert for the expedition in progress. The expedition-based
 * overloads take the fire date from EndTime, so scheduling and cancelling the same expedition use
 * the same date.
 */
using GeneratedCommon.Serialization;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages;
using System;
using UniRx;

namespace BrateVo.DotRike {
    public class LocalNotificationController : ILocalNotification {
        private ILocalNotification _localNotification;
        private OptionModel _model;
        public LocalNotificationController(OptionModel model, ExpeditionModel expeditionModel, ISuspend suspend) {
            _model = model;
            _localNotification = new AndroidLocalNotification();

            BadgeClear();
            suspend.PausedOrQuitted.Subscribe(_ => BadgeClear());
            suspend.ReturnFromSuspend.Subscribe(_ => BadgeClear());
            _model.UsePushNotificationsChanged.Subscribe(usePushNotification =>
            {
                var currentExpedition = expeditionModel.CurrentExpedition.Item;
                // With no expedition running there is nothing to schedule or cancel, so toggling
                // the option has no effect.
                if (currentExpedition == null)
                {
                    return;
                }
                if (usePushNotification)
                {
                    Schedule(currentExpedition);
                }
                else
                {
                    Cancel(currentExpedition);
                }
            });
        }

        public void BadgeClear() {
            if (_localNotification == null) {
                return;
            }
            _localNotification.BadgeClear();
        }

        public void Cancel(CurrentExpedition currentExpedition) {
            Cancel(currentExpedition.EndTime);
        }
        public void Cancel(DateTimeOffset fireDate) {
            if (_localNotification == null) {
                return;
            }
            _localNotification.Cancel(fireDate);
        }

        public void Schedule(CurrentExpedition currentExpedition) {
            // The message is the localized format filled with the expedition's master name.
            // Cancel(CurrentExpedition) passes the same EndTime, so the two calls match.
            Schedule(currentExpedition.EndTime, string.Format(TermDefinition.HomePage.ExpeditionFinishedMessageFormat, currentExpedition.ExpeditionMaster.Name));
        }
        public void Schedule(DateTimeOffset fireDate, string message) {
            if (_localNotification == null) {
                return;
            }
            _localNotification.Schedule(fireDate, message);
        }


    }
}
