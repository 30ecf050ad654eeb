/*
 * Signals PLYR_IN_STALL with the player object as message data. GameMessageEvent also lists this
 * name, and Add and Remove manage the other handlers.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrInStall
{
    private static string gMsg = "PLYR_IN_STALL";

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
        MsgPlyrInStall msg = new MsgPlyrInStall
        {
            mPlayer = p
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
