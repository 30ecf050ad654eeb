/*
 * Wraps TIMR_EXPR, which Send raises with no data attached. A GameMessageEvent set to this name
 * fires on it, and Add and Remove manage the other handlers.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTimerExpired
{
    private static string gMsg = "TIMR_EXPR";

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
