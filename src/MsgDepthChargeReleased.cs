/*
 * Sends DEPTH_CHARGE_RELEASED with the projectile as data. The message name is written inline here
 * rather than kept in a field.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgDepthChargeReleased
{
    public ProjectileBase mDepthCharge;

    public static void Send(ProjectileBase depthcharge)
    {
        MsgDepthChargeReleased msg = new MsgDepthChargeReleased
        {
            mDepthCharge = depthcharge
        };
        MessageDispatcher.SendMessageData("DEPTH_CHARGE_RELEASED", msg);
    }
}
