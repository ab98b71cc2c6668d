/*
 * Declares how to schedule, cancel and clear local notifications, where the fire time identifies
 * which notification to cancel.
 */
using System;
using UnityEngine;

namespace BrateVo.DotRike
{
    public interface ILocalNotification
    {
        void BadgeClear();
        void Cancel(DateTimeOffset fireDate);
        void Schedule(DateTimeOffset fireDate, string message);
    }
}
