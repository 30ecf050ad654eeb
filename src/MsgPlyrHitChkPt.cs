/*
 * Manages listeners for PLYR_HIT_CKPT and sends that message. Send forwards the caller's
 * MsgPlayerVsCheckpoint object unchanged as the message data, so handlers should read that type.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgPlyrHitChkPt
{
    private static string gMsg = "PLYR_HIT_CKPT";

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

    public static void Send(MsgPlayerVsCheckpoint o)
    {
        MessageDispatcher.SendMessageData(gMsg, o);
    }
}
