/*
 * Raises TIME_EXPIRED with an instance that has no fields as its data. This name differs from the
 * TIMR_EXPR used by MsgTimerExpired and GameMessageEvent, so the two are separate messages.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTimeExpired
{
    private static string gMsg = "TIME_EXPIRED";

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject target)
    {
        MsgTimeExpired msg = new MsgTimeExpired
        {
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
