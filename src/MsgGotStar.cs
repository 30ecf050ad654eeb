/*
 * Reports a collected star by its id on GOT_STAR, a name GameMessageEvent also offers. Send wraps
 * the id as message data, and Add and Remove manage the listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgGotStar
{
    private static string gMsg = "GOT_STAR";

    public int mId;

    public static void Send(int id)
    {
        MsgGotStar msg = new MsgGotStar
        {
            mId = id
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }
}
