/*
 * Raises PLYR_MISC_TASK with a GameObject in mTarget, passed as the message data. Add and Remove
 * register and unregister handlers, which read mTarget from that data.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgMiscTask
{
    private static string gMsg = "PLYR_MISC_TASK";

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
        MsgMiscTask msg = new MsgMiscTask
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
