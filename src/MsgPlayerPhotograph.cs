/*
 * Wraps PLYR_PHOTOGRAPH, which Send raises with no data attached. Add and Remove subscribe and
 * unsubscribe the handlers for this message.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerPhotograph
{
    private static string gMsg = "PLYR_PHOTOGRAPH";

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
