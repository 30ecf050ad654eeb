/*
 * Sends BOMB_RELEASED with the released projectile as data. This name is also one of
 * GameMessageEvent's dropdown choices.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgBombReleased
{
    private static string gMsg = "BOMB_RELEASED";

    public ProjectileBase mBomb;

    public static void Send(ProjectileBase bomb)
    {
        MsgBombReleased msg = new MsgBombReleased
        {
            mBomb = bomb
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
