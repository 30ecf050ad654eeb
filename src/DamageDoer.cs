using UnityEngine;

public class DamageDoer : MonoBehaviour
{
    //! @brief Selects the falloff of damage
    [System.Serializable]
    public enum Falloff
    {
        CONSTANT,
        LINEAR,
        INVERSE_SQUARED,
    }

    [Header("Impact")]
    public bool         mImpactEnabled;     //! If enabled, does damage on collision
    public Falloff      mImpactFalloff;      //! Falloff of impact damage
    public float        mImpactHP;          //! The amount of HP to do on impact

    public bool mIgnoreArmor;

    [Header( "DPS" )]
    public bool         mDpsEnabled;        //! If enabled, does damage while game object is colliding with something
    public Falloff      mDpsFalloff;        //! Controls falloff of dps
    public float        mDpsHP;             //! Amount of hit points we subtract (per second) while the two game objects are colliding
    public Classify     mClassify;

    public GameObject   mOwner;             //!< Owner, for soruce of damage/crediting kills/etc.
    public GameObject   mProjectile;        //!< Projectile that created damage (optional)
    public ProjectileBase.TYPE          mProjectileType; //!< type of projectile

    [Header("Parent Info")]
    public bool mPreventSelfDamage = true;  //!< Should this damage the owner (like if we fired a normal bullet, should it hit us too or go thru?

    void OnCollisionEnter(Collision collision)
    {
        if (!mImpactEnabled)
        {
            return;
        }
   
        // Damage goes to the object holding the other Rigidbody, which may be a parent of the
        // collider that was touched.
        ApplyDamage( collision.rigidbody != null ? collision.rigidbody.gameObject : collision.collider.gameObject, false, mImpactHP, mImpactFalloff );
    }

    void OnCollisionStay(Collision collision)
    {
        if (!mDpsEnabled)
        {
            return;
        }

        // Damage per second is scaled per call: 30 HP per second at a delta of 0.02 gives 0.6.
        ApplyDamage( collision.rigidbody != null ? collision.rigidbody.gameObject : collision.collider.gameObject, false, mDpsHP * Time.deltaTime, mDpsFalloff );
    }

    void OnTriggerEnter( Collider other )
    {
        if( !mImpactEnabled )
        {
            return;
        }

        // Triggers also search one parent up, for colliders on child objects.
        ApplyDamage( other.gameObject, true, mImpactHP, mImpactFalloff );
    }

    void OnTriggerStay( Collider other )
    {
        if( !mDpsEnabled )
        {
            return;
        }

        ApplyDamage( other.gameObject, true, mDpsHP * Time.deltaTime, mDpsFalloff );
    }

    void ApplyDamage( GameObject other, bool searchParent, float damage, Falloff falloff )
    {
        // Get the damage taker script from the game object we just collided with
        DamageTaker dt = FindDamageTaker( other, searchParent );
        if( dt == null )
        {
            return;
        }

        // Compares both the object that was touched and the one that holds the DamageTaker.
        if( mPreventSelfDamage && ( other == mOwner || dt.gameObject == mOwner ) )
        {
            return;
        }

        if( falloff == Falloff.LINEAR)
        {
            dt.DoDamage(this, damage );
        }
        else if ( falloff == Falloff.INVERSE_SQUARED )
        {
            dt.DoDamage( this, damage );
        }
        else
        {
            dt.DoDamage( this, damage );
        }
    }

    /// <summary>
    /// Checks the object itself, then only its immediate parent when searchParent is set; null if
    /// neither has one.
    /// </summary>
    DamageTaker FindDamageTaker( GameObject go, bool searchParent )
    {
        DamageTaker dt = go.GetComponent<DamageTaker>();
        if( dt != null )
        {
            return dt;
        }

        if( searchParent )
        {
            Transform parent = go.transform.parent;
            if( parent != null )
            {
                dt = parent.GetComponent<DamageTaker>();
                if( dt != null )
                {
                    return dt;
                }
            }
        }

        return null;
    }
}
