/*
 * Drives a self-propelled projectile. Start aims it at a target point and launches it straight
 * with gravity off. Trigger contact with water, a naval target or layer 8 sets it off. Damage
 * reports either send it tumbling into the sea or force full damage. Detonate spawns a blast whose
 * DamageDoer inherits this object's classification, then destroys this object, and mOrdinance
 * stops a second detonation.
 */
using UnityEngine;

public class Kamekazi : MonoBehaviour
{
    public GameObject   mTarget;
    public float        mYAdjust = 10.0f;
    public float        mInitSpeed;
    public GameObject   mBlastPrefab;

    private Rigidbody   mRb;
    private Classify    mClassify;
    private bool        mDamaged;
    private bool        mOrdinance;
    private DamageTaker mDamageTaker;

    void Start()
    {
        mDamaged = false;
        mOrdinance = true;

        if(mTarget != null)
        {
            // The aiming point is raised by mYAdjust (default 10), so the object heads above the
            // target's pivot.
            Vector3 target = mTarget.transform.position;
            target.y += mYAdjust;
            transform.LookAt(target);
        }

        mRb = gameObject.GetComponent<Rigidbody>();
        mClassify = gameObject.GetComponent<Classify>();
        mDamageTaker = gameObject.GetComponent<DamageTaker>();
        if(mRb != null)
        {
            mRb.isKinematic = false;
            mRb.useGravity = false;
            // Velocity is set once here. Nothing in this class changes it until DamageReport adds
            // torque and gravity, so flight follows the facing set by LookAt.
            mRb.velocity = transform.forward * mInitSpeed;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if(!mOrdinance)
        {
            return;
        }
        
        if (other.transform.tag == "WaterZone")
        {
            Detonate();
            // Clearing the flag after Detonate still works because Unity defers Destroy to the end
            // of the frame, so further trigger calls in that frame are ignored.
            mOrdinance = false;
        }
        else if (other.transform.tag == "NavalTarget")
        {
            Detonate();
            mOrdinance = false;
        }
        else if (other.transform.gameObject.layer == 8)
        {
            Detonate();
            mOrdinance = false;
        }
    }


    /** 
     * Called by damage taker when we're hit
     */
    public void DamageReport(DamageTaker.DamageInfo dmgInfo)
    {
        // Don't allow multiple hits to destroy
        if(mDamaged)
        {
            return;
        }

        if(dmgInfo.pct <= 0)
        {
            // A zero or negative pct counts as destroyed: the new-context message goes out first,
            // then torque plus gravity, if a Rigidbody exists, make the object fall.
            MsgNewContext.Send(gameObject, Vector3.zero, 0.0f);

            // Add torque to the ship to make it tumble into the sea
            if (mRb != null)
            {
                mRb.AddTorque(100.0f * transform.forward);
                mRb.useGravity = true;
            }

            return;
        }

        // If it's a BULLET hit
        if(dmgInfo.projectileType == ProjectileBase.TYPE.BULLET 
            || dmgInfo.projectileType == ProjectileBase.TYPE.CANNON)
        {
            // Bullet or cannon hits apply DoDamagePct(null, 1.0f) and report a score hit. Other
            // projectile types with positive pct do nothing here, and mDamageTaker must exist on
            // this path.
            mDamageTaker.DoDamagePct(null, 1.0f);
            MsgTargetScoreHit.Send(gameObject);
        }
    }
    

    /** 
     * Called to detonate the ordinance (usualy collision)
     */
    public void Detonate()
    {
        GameObject blastPrefab = null;

        // The destroyed message goes out before the blast is spawned and before Destroy is called.
        MsgKamekaziDestroyed.Send(gameObject);

        if (mBlastPrefab != null)
        {
            // The blast is parented under the world manager's dynamic object root rather than this
            // object, so it outlives the Destroy below.
            blastPrefab = Instantiate(mBlastPrefab, transform.position, transform.rotation, eV.WorldManager.Instance.DynamicObjectRoot);
        }

        if(blastPrefab != null)
        {
            DamageDoer blast = blastPrefab.GetComponent<DamageDoer>();
            if(blast != null)
            {
                // Setup the blast to match the info from this projectile
                blast.mClassify = mClassify;
                blast.mOwner = null;
                blast.mProjectile = gameObject;
                blast.mProjectileType = ProjectileBase.TYPE.KAMEKAZI;
            }
        }
        
        Destroy(gameObject);
    }
}
