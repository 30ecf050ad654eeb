// Stand-in for Mobile Native Popups' rate-us dialog (MNRateUsPopup), a device dialog that can't
// be had. Show logs the popup and keeps it in MNRateUsPopup.Shown; nothing answers it on its own.
// Answer is the player's press of one of its buttons (the host's popup command, or a test), which
// calls that button's listeners.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED, CLOSED }

public class MNRateUsPopup
{
    /// <summary>The popups shown, in order.</summary>
    public static readonly List<MNRateUsPopup> Shown = new List<MNRateUsPopup>();

    static MNRateUsPopup() { EngineHost.ResetHook += () => Shown.Clear(); }

    public string Title { get; }
    public string Message { get; }
    public string RateButton { get; }
    public string DeclineButton { get; }
    public string RemindButton { get; }
    public string AppleId { get; private set; }
    public string AndroidAppUrl { get; private set; }

    Action mOnRate, mOnDecline, mOnRemind, mOnDismiss;

    public MNRateUsPopup(string title, string message, string rate, string decline, string remind)
    {
        Title = title; Message = message; RateButton = rate; DeclineButton = decline; RemindButton = remind;
    }

    public void SetAppleId(string appleId) => AppleId = appleId;
    public void SetAndroidAppUrl(string url) => AndroidAppUrl = url;
    public void AddRateUsListener(Action callback) => mOnRate += callback;
    public void AddDeclineListener(Action callback) => mOnDecline += callback;
    public void AddRemindListener(Action callback) => mOnRemind += callback;
    public void AddDismissListener(Action callback) => mOnDismiss += callback;

    public void Show()
    {
        Shown.Add(this);
        Debug.Log("RateUs popup: \"" + Title + "\" \"" + Message + "\" [" + RateButton + "] [" + DeclineButton + "] [" + RemindButton + "] " + AndroidAppUrl);
    }

    /// <summary>Answers the last popup shown as the player does; false if none was shown.</summary>
    public static bool Answer(MNDialogResult result)
    {
        if (Shown.Count == 0) return false;
        MNRateUsPopup p = Shown[Shown.Count - 1];
        Debug.Log("RateUs popup answered: " + result);
        switch (result)
        {
            case MNDialogResult.RATED: p.mOnRate?.Invoke(); break;
            case MNDialogResult.DECLINED: p.mOnDecline?.Invoke(); break;
            case MNDialogResult.REMIND: p.mOnRemind?.Invoke(); break;
            default: p.mOnDismiss?.Invoke(); break;
        }
        return true;
    }
}
