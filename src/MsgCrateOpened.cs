/*
 * Announces CRATE_OPENED with the opened crate's id stored in crateId. Send builds that instance
 * as message data, while Add and Remove manage listeners for the name.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgCrateOpened
{
    private static string gMsg = "CRATE_OPENED";

    public int crateId;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(int i)
    {
        MsgCrateOpened msg = new MsgCrateOpened
        {
            crateId = i
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
