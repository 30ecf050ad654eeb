/*
 * Reports the first hit on a target on TRGT_FIRST_HIT. Both Send forms pack the target and the
 * projectile details into an instance sent as message data, and Add and Remove manage the
 * listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTargetFirstHit
{
    private static string gMsg = "TRGT_FIRST_HIT";

    public GameObject mTarget;
    public GameObject mOwner;
    public GameObject mProjectile;
    public ProjectileBase.TYPE mProjectileType;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }
    
    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }
    
    /// <summary>
    /// This short form is for a hit with no known source. Owner and projectile stay null and the
    /// type is NONE, so handlers should check these fields before using them.
    /// </summary>
    public static void Send(GameObject o)
    {
        MsgTargetFirstHit msg = new MsgTargetFirstHit
        {
            mTarget = o,
            mOwner = null,
            mProjectile = null,
            mProjectileType = ProjectileBase.TYPE.NONE
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
    
    /// <summary>
    /// This full form records the owner and projectile that made the hit, along with the
    /// projectile's type.
    /// </summary>
    public static void Send(GameObject o, GameObject owner, GameObject projectile, ProjectileBase.TYPE projectileType)
    {
        MsgTargetFirstHit msg = new MsgTargetFirstHit
        {
            mTarget = o,
            mOwner = owner,
            mProjectile = projectile,
            mProjectileType = projectileType
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
