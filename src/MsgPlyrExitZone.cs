/*
 * Reports a player leaving a zone on PLYR_EXIT_ZONE, a name GameMessageEvent also offers. Send
 * carries the player and zone objects together as message data, while Add and Remove manage
 * listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrExitZone
{
    private static string gMsg = "PLYR_EXIT_ZONE";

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
        MsgPlyrExitZone msg = new MsgPlyrExitZone
        {
            mPlayer = p,
            mZone = z
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
