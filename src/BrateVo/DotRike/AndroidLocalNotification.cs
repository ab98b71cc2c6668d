/*
 * Schedules and cancels Android local notifications by calling a Java class through
 * AndroidJavaObject, creating and disposing one Java object per call. Badge clearing does nothing
 * on this platform.
 */
using System;
using UnityEngine;

namespace BrateVo.DotRike
{
    public class AndroidLocalNotification : ILocalNotification
    {
        public void BadgeClear()
        {
        }

        public void Schedule(DateTimeOffset fireDate, string message)
        {
            using (var androidClass = new AndroidJavaObject("jp.bratevo.localnotification.LocalNotification"))
            {
                // cancelNotification receives the same int cast of this value, so Cancel removes a
                // notification only when it is given the same fireDate it was scheduled with.
                var unixTicks = fireDate.ToUnixTime();
                androidClass.Call("sendNotification", Application.productName, message, unixTicks, (int)unixTicks);
            }
        }
        public void Cancel(DateTimeOffset fireDate)
        {
            using (var androidClass = new AndroidJavaObject("jp.bratevo.localnotification.LocalNotification"))
            {
                var unixTicks = fireDate.ToUnixTime();
                androidClass.Call("cancelNotification", (int)unixTicks);
            }
        }
    }
}
