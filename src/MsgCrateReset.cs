/*
 * Wraps the CRATE_RESET message, which Send raises with no data attached. Add and Remove subscribe
 * and unsubscribe the handlers for it.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgCrateReset
{
    private static string gMsg = "CRATE_RESET";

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
