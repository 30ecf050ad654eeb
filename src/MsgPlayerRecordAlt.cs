/*
 * Raises PLYR_AT_RECALT with a GameObject stored in mTarget. Send builds that payload as message
 * data, while Add and Remove subscribe and unsubscribe the handlers for this message.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerRecordAlt
{
    private static string gMsg = "PLYR_AT_RECALT";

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
        MsgPlayerRecordAlt msg = new MsgPlayerRecordAlt
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
