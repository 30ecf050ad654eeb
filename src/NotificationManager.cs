using Assets.SimpleAndroidNotifications;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    [Serializable]
    public struct NOTIFY_MESSAGE
    {
        public string title;
        public string message;
    }

    public List<NOTIFY_MESSAGE> mMessages = new List<NOTIFY_MESSAGE>();

    private void Awake()
    {
        SetupNotifications();
    }

    public void SetupNotifications()
    {
        // This app has no local notification messages
        if (GetNumMessages() == 0)
        {
            return;
        }

        RegisterForNotificationsIos();
        // Cancels everything scheduled earlier, so each launch replaces the reminders instead of
        // adding more.
        ClearNotifications();
        // Random.Range with int arguments excludes the upper bound, so ids run from 0 to count - 1
        // and every entry can be picked. With a single message, Range(0, 1) returns 0, so that
        // entry is always scheduled.
        ScheduleNotification(1, UnityEngine.Random.Range(0, GetNumMessages()));
        ScheduleNotification(3, UnityEngine.Random.Range(0, GetNumMessages()));
        ScheduleNotification(5, UnityEngine.Random.Range(0, GetNumMessages()));
    }

    public void RegisterForNotificationsIos()
    {
    }

    public int GetNumMessages()
    {
        return mMessages.Count;
    }

    public void ScheduleNotification(int daysOut, int messageId)
    {
        if (messageId >= GetNumMessages())
        {
            return;
        }

        // Entries hold I2 term keys, translated at scheduling time, so a notification uses the
        // language active at launch.
        string tTitle = I2.Loc.LocalizationManager.GetTermTranslation(mMessages[messageId].title);
        string tMessage = I2.Loc.LocalizationManager.GetTermTranslation(mMessages[messageId].message);

        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(
            TimeSpan.FromDays(daysOut),
            tTitle,
            tMessage,
            new Color(0, 0.6f, 1),
            NotificationIcon.Star);
    }

    public void ClearNotifications()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }
}
