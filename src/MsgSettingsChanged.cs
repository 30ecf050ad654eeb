/*
 * Wraps SETTINGS_CHANGED, which Send raises with no data attached. Add and Remove subscribe and
 * unsubscribe the handlers for this message.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgSettingsChanged
{
    private static string gMsg = "SETTINGS_CHANGED";

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send()
    {
        MessageDispatcher.SendMessage(gMsg);
    }
}
