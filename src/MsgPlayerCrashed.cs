/*
 * Wraps PLYR_CRSH in two send forms. One carries the player and the other object as data, and the
 * other sends no data, so handlers must cope with a message that has no payload.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerCrashed
{
    private static string gMsg = "PLYR_CRSH";

    public GameObject mPlayer;
    public GameObject mOther;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject player, GameObject other)
    {
        MsgPlayerCrashed msg = new MsgPlayerCrashed
        {
            mPlayer = player,
            mOther = other
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }

    /// <summary>
    /// Listeners get no MsgPlayerCrashed instance when this form is used.
    /// </summary>
    public static void Send()
    {
        MessageDispatcher.SendMessage(gMsg);
    }
}
