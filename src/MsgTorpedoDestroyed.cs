/*
 * Sends TORPEDO_DESTROYED with the projectile as data. The message name is written inline here
 * rather than kept in a field.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTorpedoDestroyed
{
    public ProjectileBase mTorpedo;

    public static void Send(ProjectileBase torpedo)
    {
        MsgTorpedoDestroyed msg = new MsgTorpedoDestroyed
        {
            mTorpedo = torpedo
        };
        MessageDispatcher.SendMessageData("TORPEDO_DESTROYED", msg);
    }
}
