/*
 * Reports damage to the player on PLYR_DAMAGE. Send packs the player object and the damage amount
 * into an instance passed as message data, and Add and Remove manage the subscriptions.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgPlayerDamaged
{
    private static string gMsg = "PLYR_DAMAGE";

    public GameObject mPlayer;
    public float mDamage;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(GameObject player, float damage)
    {
        MsgPlayerDamaged msg = new MsgPlayerDamaged
        {
            mPlayer = player,
            mDamage = damage
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
