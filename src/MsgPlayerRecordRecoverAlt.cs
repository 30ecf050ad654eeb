/*
 * Raises PLYR_RCVR_RECALT with a GameObject stored in mTarget. Send builds that payload as message
 * data, while Add and Remove subscribe and unsubscribe the handlers for this message name.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerRecordRecoverAlt
{
    private static string gMsg = "PLYR_RCVR_RECALT";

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
        MsgPlayerRecordRecoverAlt msg = new MsgPlayerRecordRecoverAlt
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
