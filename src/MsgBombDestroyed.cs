/*
 * Sends BOMB_DESTROYED with the destroyed projectile as data. A GameMessageEvent set to this name
 * also fires on it.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgBombDestroyed
{
    private static string gMsg = "BOMB_DESTROYED";

    public ProjectileBase mBomb;

    public static void Send(ProjectileBase bomb)
    {
        MsgBombDestroyed msg = new MsgBombDestroyed
        {
            mBomb = bomb
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
