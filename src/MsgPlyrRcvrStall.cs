/*
 * Signals PLYR_RCVR_STALL with the player object stored in mPlayer as message data. Add and Remove
 * subscribe and unsubscribe the handlers for this message.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrRcvrStall
{
    private static string gMsg = "PLYR_RCVR_STALL";

    public GameObject mPlayer;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject p)
    {
        MsgPlyrRcvrStall msg = new MsgPlyrRcvrStall
        {
            mPlayer = p
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
