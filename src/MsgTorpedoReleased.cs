/*
 * Sends TORPEDO_RELEASED with the projectile as data. The message name is written inline here
 * rather than kept in a field.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTorpedoReleased
{
    public ProjectileBase mTorpedo;

    public static void Send(ProjectileBase torpedo)
    {
        MsgTorpedoReleased msg = new MsgTorpedoReleased
        {
            mTorpedo = torpedo
        };
        MessageDispatcher.SendMessageData("TORPEDO_RELEASED", msg);
    }
}
