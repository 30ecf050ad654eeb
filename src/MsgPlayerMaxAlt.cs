/*
 * Raises PLYR_AT_MAXALT with a GameObject stored in mTarget. Send builds that payload as message
 * data, while Add and Remove subscribe and unsubscribe handlers for the message.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerMaxAlt
{
    private static string gMsg = "PLYR_AT_MAXALT";

    public GameObject mTarget;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject o)
    {
        MsgPlayerMaxAlt msg = new MsgPlayerMaxAlt
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
