/*
 * Carries a GameObject from Send to the handlers added for GO_DESTROYED through the ootii
 * MessageDispatcher; Add and Remove register handlers, which read mGameObject from the message
 * data.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgGoDestroyed
{
    private static string gMsg = "GO_DESTROYED";

    public GameObject mGameObject;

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
        MsgGoDestroyed msg = new MsgGoDestroyed
        {
            mGameObject = o
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
