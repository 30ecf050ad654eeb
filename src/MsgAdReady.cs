/*
 * Wraps the AD_READY message: Add and Remove subscribe or unsubscribe a handler, and Send raises
 * the message with no data attached.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgAdReady
{
    private static string gMsg = "AD_READY";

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
