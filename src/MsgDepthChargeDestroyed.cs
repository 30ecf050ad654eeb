/*
 * Sends DEPTH_CHARGE_DESTROYED with the projectile as data. The message name is written inline
 * here rather than kept in a field.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgDepthChargeDestroyed
{
    public ProjectileBase mDepthCharge;

    public static void Send(ProjectileBase depthcharge)
    {
        MsgDepthChargeDestroyed msg = new MsgDepthChargeDestroyed
        {
            mDepthCharge = depthcharge
        };
        MessageDispatcher.SendMessageData("DEPTH_CHARGE_DESTROYED", msg);
    }
}
