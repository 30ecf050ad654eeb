/*
 * Raises PLYR_AT_MACH1 with a GameObject stored in mTarget. Send builds that payload as message
 * data, while Add and Remove subscribe and unsubscribe handlers for the message.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerMach1
{
    private static string gMsg = "PLYR_AT_MACH1";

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
        MsgPlayerMach1 msg = new MsgPlayerMach1
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
