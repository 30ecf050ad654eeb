// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications), the
// device's local notifications, which can't be had. Nothing is shown: each notification asked for is
// logged and kept in NotificationManager.Scheduled (what a test reads); CancelAll empties it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    /// <summary>One notification asked for.</summary>
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public Color SmallIconColor;
        public NotificationIcon SmallIcon;
    }

    public static class NotificationManager
    {
        static int gNextId;

        /// <summary>The notifications scheduled and not cancelled, in the order asked.</summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        static NotificationManager() { EngineHost.ResetHook += () => Scheduled.Clear(); }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var n = new NotificationParams { Id = ++gNextId, Delay = delay, Title = title, Message = message, SmallIconColor = smallIconColor, SmallIcon = smallIcon };
            Scheduled.Add(n);
            Debug.Log("Notification " + n.Id + " scheduled in " + delay + ": \"" + title + "\" \"" + message + "\"");
            return n.Id;
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications: cancel all (" + Scheduled.Count + ")");
            Scheduled.Clear();
        }
    }
}
