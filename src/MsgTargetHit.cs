/*
 * Reports a target being hit on TRGT_HIT, a name GameMessageEvent also offers. Send packs the
 * target, the damage done and the projectile details into an instance sent as message data, and
 * Add and Remove manage the listeners.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgTargetHit
{
    private static string gMsg = "TRGT_HIT";

    public GameObject mTargetHit;
    public float mDamageDone;
    public GameObject mProjectileOwner;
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
    /// There is no short form here, so every caller must supply the damage, owner, projectile and
    /// type.
    /// </summary>
    public static void Send(GameObject targetHit, float damageDone, GameObject projectileOwner, GameObject projectile, ProjectileBase.TYPE projectileType)
    {
        MsgTargetHit msg = new MsgTargetHit
        {
            mTargetHit = targetHit,
            mDamageDone = damageDone,
            mProjectileOwner = projectileOwner,
            mProjectile = projectile,
            mProjectileType = projectileType
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
