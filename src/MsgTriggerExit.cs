/*
 * Reports an object leaving a trigger on TRIGGER_EXIT. Send packs the leaving object and the
 * trigger into an instance sent as message data, while Add and Remove manage the handlers for this
 * message.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTriggerExit
{
    private static string gMsg = "TRIGGER_EXIT";

    public GameObject mObject;
    public GameObject mTrigger;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject o, GameObject t)
    {
        MsgTriggerExit msg = new MsgTriggerExit
        {
            mObject = o,
            mTrigger = t
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
