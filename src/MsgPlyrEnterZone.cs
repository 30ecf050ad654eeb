/*
 * Reports a player entering a zone on PLYR_ENTR_ZONE, a name GameMessageEvent also offers. Send
 * carries the player and zone objects together as message data, while Add and Remove manage the
 * listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrEnterZone
{
    private static string gMsg = "PLYR_ENTR_ZONE";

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
        MsgPlyrEnterZone msg = new MsgPlyrEnterZone
        {
            mPlayer = p,
            mZone = z
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
