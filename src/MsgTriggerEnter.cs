/*
 * Reports an object entering a trigger on TRIGGER_ENTER. Send packs the entering object and the
 * trigger into an instance sent as message data, while Add and Remove manage the handlers for this
 * message.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTriggerEnter
{
    private static string gMsg = "TRIGGER_ENTER";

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
        MsgTriggerEnter msg = new MsgTriggerEnter
        {
            mObject = o,
            mTrigger = t
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
