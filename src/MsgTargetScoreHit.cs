/*
 * Reports a target hit on TRGT_HIT_BY_PLAYER. Both Send forms pack the target and the projectile
 * details into an instance sent as message data, and Add and Remove manage the listeners for this
 * name.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTargetScoreHit
{
    private static string gMsg = "TRGT_HIT_BY_PLAYER";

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
    /// This short form leaves owner and projectile null and sets the type to NONE. Handlers that
    /// award score by owner or type must therefore check these fields first.
    /// </summary>
    public static void Send(GameObject o)
    {
        MsgTargetScoreHit msg = new MsgTargetScoreHit
        {
            mTarget = o,
            mOwner = null,
            mProjectile = null,
            mProjectileType = ProjectileBase.TYPE.NONE
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
    
    /// <summary>
    /// This full form records the owner, the projectile and its type, so handlers can tell where
    /// the hit came from.
    /// </summary>
    public static void Send(GameObject o, GameObject owner, GameObject projectile, ProjectileBase.TYPE projectileType)
    {
        MsgTargetScoreHit msg = new MsgTargetScoreHit
        {
            mTarget = o,
            mOwner = owner,
            mProjectile = projectile,
            mProjectileType = projectileType
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
