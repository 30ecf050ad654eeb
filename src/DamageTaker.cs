using UnityEngine;

public class TargetTemplate
{
    [System.Serializable]
    public enum Template
    {
        CUSTOM = 0,
        LIGHTARMOR_LOWHP,
        LIGHTARMOR_MEDHP,
        LIGHTARMOR_HIGHHP,
    }
}

//! @brief Tracks the amount of damage taken
public class DamageTaker : MonoBehaviour
{
    /// <summary>
    /// Every DamageTaker is linked into one list, newest first; walk it from Head through Next.
    /// </summary>
    private static DamageTaker gHead=null;
    public  static DamageTaker Head { get { return gHead; } }
    public  DamageTaker        Next { get { return mNext; } }

    // Damage events

    [System.Serializable]
    public class OnDamage : UnityEngine.Events.UnityEvent<float> { }

    [System.Serializable]
    public class OnDamage2 : UnityEngine.Events.UnityEvent<float, GameObject, GameObject> { }

    public struct DamageInfo
    {
        public float pct;                               //!< Percentage on how much damage we did
        public float damageDone;                        //!< Total amount of damage we modified (after armor calcs_
        public GameObject projectile;                   //!< Projectile that did this.
        public GameObject projectileOwner;              //!< Game object that created the projectile
        public ProjectileBase.TYPE projectileType;        //!< What projectile type passed in
    }

    [System.Serializable]
    public class OnDamage3 : UnityEngine.Events.UnityEvent<DamageInfo> { }

    [System.Serializable]
    public class OnDestroyEvent : UnityEngine.Events.UnityEvent<float, GameObject, GameObject> { }

    [System.Serializable]
    public class OnDestroyEvent2 : UnityEngine.Events.UnityEvent<DamageInfo> { }

    public bool mOnePerFrame = false;

    public TargetTemplate.Template  mTemplate;                  //!< Controls what template to apply

    public float                    mHitPointsBase;             //!< Base Hit Points
    public float                    mHitPoints;                 //!< Hit Points that we start at
    public float                    mArmor;                     //!< Armor for the ship
    public bool                     mResetAfterDestroyed;       //!< During a debug / test, reset hp after death by ship?
    public GameObject[]             mDestroyOnDestroyed;        //!< List of game objects to destroy when we are killed

    [Header("Events")]
    public OnDamage                 mOnDamageEvent;
    public OnDamage2                mOnDamage2Event;
    public OnDamage3                mOnDamage3Event;
    public OnDestroyEvent           mOnDestroyEvent;
    public OnDestroyEvent2          mOnDestroy2Event;

    [Header("Status")]
    [DisplayOnly]
    public float                    mHitPointsCur;              //!< Amount left, Hit Points left
    [DisplayOnly]
    public float                    mHealthFactor;              // ratio left over (helath / total)

    //! @brief Doubly linked list of all damage takers
    private DamageTaker mNext;     //!< Next Damage taker 
    private DamageTaker mPrev;     //!< Prev Point to update the list correctly

    private int mLastDamageFrame;   //!< Store the last frame we did damage on, so that we can early out if they are coming in quickly

    public float HitPoints { get { return mHitPoints; } set { mHitPoints = value; } }
    public float HitPointsBase { get { return mHitPointsBase; } set { mHitPointsBase = value; } }
    public float Armor { get { return mArmor; } set { mArmor = value; } }

    void OnSinking(DamageInfo dmgInfo)
	{

	}

    void Awake()
    {
        // Awake pushes this taker on the front of the list.
        mNext = gHead;
        mPrev = null;
        gHead = this;
        if( mNext != null)
        {
            mNext.mPrev = this;
        }

        Collider [] cs = GetComponents<Collider>();
        // With several colliders, one contact could land on each in the same frame; this limits
        // damage to one hit per frame and overrides the inspector value.
        mOnePerFrame = cs.Length > 1;
    }

    void Start()
    {
        if( mOnDestroy2Event == null )
        {
            mOnDestroy2Event = new OnDestroyEvent2();
        }
        // Create the event first so the listener can be added even when none was serialized.
        mOnDestroy2Event.AddListener( OnSinking );
    }

    //! @brief When enabled, reset the hit points to the default value
    void OnEnable()
    {
        // Runs on every enable, so a re-enabled object comes back at full health.
        Reset();
    }

    //! @brief Unlink from list and notify that the object is destroyed
    void OnDestroy()
    {
        if( mPrev != null )
        {
            // Splices this taker out of the list; the head is moved only when this taker was
            // first.
            mPrev.mNext = mNext;
        }
        else if( gHead == this )
        {
            gHead = mNext;
        }
        if( mNext != null )
        {
            mNext.mPrev = mPrev;
        }

        // ContextManager listens for this to drop or freeze the marker for this object.
        MsgGoDestroyed.Send( this.gameObject );
    }

    //! @brief Reset the health to default value (hit points) and update the health factor
    public void Reset()
    {
        mHitPointsCur = mHitPoints;
        // With mHitPoints 0 this is 0/0 and gives NaN; DoDamage then returns early.
        mHealthFactor = mHitPointsCur / mHitPoints;
    }

    //! @brief Performs damage by receiving several params
    //! @param dd - source of damage.  Mostly used for mesages/notifications of who killed who
    //! @param val - amount of damage to do
    public void DoDamage( DamageDoer dd, float val )
    {
        if( dd == null )
        {
            DoDamage( val, null, null, ProjectileBase.TYPE.NONE, false );
        }
        else
        {
            DoDamage( val, dd.mOwner, dd.mProjectile, dd.mProjectileType, dd.mIgnoreArmor );
        }
    }

    public void DoDamagePct( DamageDoer dd, float pct)
    {
        if (dd == null)
        {
            // Armor is added so the later subtraction cancels it: 0.25 of 200 HP with armor 10
            // sends 60, and 50 lands. With mIgnoreArmor set, all 60 land.
            DoDamage(pct * mHitPoints + mArmor, null, null, ProjectileBase.TYPE.NONE, false);
        }
        else
        {
            DoDamage(pct * mHitPoints + mArmor, dd.mOwner, dd.mProjectile, dd.mProjectileType, dd.mIgnoreArmor);
        }
    }


    public bool FilterDamage()
    {
        if( mOnePerFrame == true )
        {
            // Compares rendered frames, so several physics steps within one frame also count as
            // one frame here.
            if( mLastDamageFrame == Time.frameCount )
            {
                return false;
            }
            else
            {
                // Calling this claims the frame, whether or not damage follows.
                mLastDamageFrame = Time.frameCount;
            }
        }

        return true;
    }

    //! @brief Performs damage by receiving several params
    //! @param incomingHitPoints - amount of damage to do
    //! @param owner - who did the damage
    //! @param projectile - projectile that did the damage
    public void DoDamage( float incomingHitPoints, GameObject owner, GameObject projectile, ProjectileBase.TYPE projectileType, bool ignoreArmor )
    {
        if( FilterDamage() == false )
        {
            return;
        }

        // Zero or negative total HP turns damage off entirely.
        if( mHitPoints <= 0.0f )
        {
            return;
        }

        DamageInfo dmgInfo;
        float damageAfterArmor;
        if( ignoreArmor == true )
        {
            damageAfterArmor = incomingHitPoints;
        }
        else
        {
            // Armor is a flat reduction: 30 against armor 10 deals 20, and 8 deals 0. Zero-damage
            // hits still raise the events below.
            if( incomingHitPoints < mArmor )
            {
                damageAfterArmor = 0.0f;
            }
            else
            {
                damageAfterArmor = incomingHitPoints - mArmor;
            }
        }

        mHitPointsCur -= damageAfterArmor;
        if( mHitPointsCur < 0.0f )
        {
            mHitPointsCur = 0.0f;
        }

        mHealthFactor = mHitPointsCur / mHitPoints;

        mOnDamageEvent.Invoke( mHealthFactor );
        mOnDamage2Event.Invoke( mHealthFactor, owner, projectile );

        dmgInfo.pct = mHealthFactor;
        dmgInfo.damageDone = damageAfterArmor;
        dmgInfo.projectileOwner = owner;
        dmgInfo.projectile = projectile;
        dmgInfo.projectileType = projectileType;

        mOnDamage3Event.Invoke( dmgInfo );

        // This block runs again for every hit that lands while current HP is already 0, including
        // zero-damage hits.
        if( mHitPointsCur <= 0.0f )
        {
            mHitPointsCur = 0.0f;

            mOnDestroyEvent.Invoke( mHealthFactor, owner, projectile );
            mOnDestroy2Event.Invoke(dmgInfo);

            foreach( GameObject go in mDestroyOnDestroyed )
            {
                Destroy( go );
            }

            // Restore full health only after the destroy events have fired.
            if( mResetAfterDestroyed )
            {
                Reset();
            }
        }
    }

    public float GetHealthFactor()
    {
        return mHealthFactor;
    }

    public float GetCurHitPoints()
    {
        return mHitPointsCur;
    }

    public float GetTotalHitPoints()
    {
        return mHitPoints;
    }

    public float GetBaseHitPoints()
    {
        return mHitPointsBase;
    }
}
