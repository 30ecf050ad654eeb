/*
 * Wraps PLYR_RESPAWN in two send forms. One sends no data and the other carries a GameObject in
 * mTarget, so listeners may get the message with or without a payload and must check before
 * reading it.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlayerRespawn
{
    private static string gMsg = "PLYR_RESPAWN";

    public GameObject mTarget;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send()
    {
        MessageDispatcher.SendMessage(gMsg);
    }

    public static void Send(GameObject o)
    {
        MsgPlayerRespawn msg = new MsgPlayerRespawn
        {
            mTarget = o
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
