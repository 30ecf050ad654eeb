/*
 * Reports a player stopping in a zone on PLYR_STOP_ZONE, a name GameMessageEvent also offers. Send
 * carries the player and zone objects as message data, while Add and Remove manage listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrStopZone
{
    private static string gMsg = "PLYR_STOP_ZONE";

    public GameObject mPlayer;
    public GameObject mZone;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject p, GameObject z)
    {
        MsgPlyrStopZone msg = new MsgPlyrStopZone
        {
            mPlayer = p,
            mZone = z
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
