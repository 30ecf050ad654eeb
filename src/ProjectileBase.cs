/*
 * Base for projectiles. The Fire overloads store the launching platform, its velocity and
 * optionally a target position for subclasses, then invoke mOnFire. Subclasses set mType.
 * CreateBlast spawns a blast prefab that carries this projectile's owner, classification and type
 * through its DamageDoer. CalcAgl and IsInterActAble are ground and contact queries that
 * subclasses can use.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProjectileBase : MonoBehaviour 
{
	public GameObject mOwner = null;

	[Header ("Events")]
	public UnityEvent mOnFire;
	public UnityEvent mOnDetonate;

	public enum TYPE 
	{
		NONE = 0,
		BULLET,
		CANNON,
		BOMB,
		ROCKET,
		TORPEDO,
		SUPPLY,
		PHOTO,
		DEPTHCHARGE,
		FLAK,
		AAA,
		SCRIPT, // used for special script-controlled.
		KAMEKAZI
	};

	protected TYPE mType;

	protected GameObject mPlatform; // used for lead calculation
	protected Vector3 mPlatformVelocity;
	protected Vector3 mPlatformTargetPos;

	/// <summary>
	/// A mask with layers 4 and 8 set; CalcAgl's ray only hits colliders on these layers.
	/// </summary>
	const int LAYER_TERRAIN_WATER = ((1<<4) | (1<<8));

	protected Classify mClassify;

	public GameObject Owner
	{
		set 
		{
			mOwner = value;
		}
	}

	public virtual void Fire ()
	{
		if (mOnFire != null)
			mOnFire.Invoke ();
	}

	public virtual void Fire (GameObject platform, Vector3 velocity)
	{
		mPlatform = platform;
		mPlatformVelocity = velocity;

		if (mOnFire != null)
			mOnFire.Invoke ();
	}

	public virtual void Fire (GameObject platform, Vector3 velocity, Vector3 targetPos)
	{
		mPlatform = platform;
		mPlatformVelocity = velocity;
		mPlatformTargetPos = targetPos;

		if (mOnFire != null)
			mOnFire.Invoke ();
	}

	/// <summary>
	/// Returns the distance straight down to the first hit on those layers, or -1 when nothing lies
	/// below, so callers must treat a negative value as no ground.
	/// </summary>
	public float CalcAgl ()
	{
		RaycastHit hitInfo;
		if (Physics.Raycast (transform.position, Vector3.down, out hitInfo, Mathf.Infinity, LAYER_TERRAIN_WATER))
		{
			return hitInfo.distance;
		}
		
		return -1;
	}

	public virtual void SetClassify (Classify c)
	{
		mClassify = c;
	}

	public virtual TYPE GetProjectileType ()
	{
		return mType;
	}

	public Classify GetClassify()
	{
		return mClassify;
	}

	protected GameObject CreateBlast (GameObject prefab)
	{
		if (prefab == null)
			return null;
		
		// The blast is parented under the world's dynamic object root rather than the projectile,
		// so it stays alive when the projectile destroys itself right after spawning it.
		GameObject blast = 
			Instantiate (prefab,
			             transform.position, 
			             transform.rotation,
			             eV.WorldManager.Instance.DynamicObjectRoot.transform) as GameObject;

		if (blast == null)
			return null;

		// Copies the shot's classification, owner, projectile object and type onto the blast's
		// DamageDoer; a blast without one is returned unchanged.
		DamageDoer damageDoer = blast.GetComponent<DamageDoer> ();
		if (damageDoer != null)
		{
			damageDoer.mClassify = mClassify;
			damageDoer.mOwner = mOwner;
			damageDoer.mProjectile = gameObject;
			damageDoer.mProjectileType = mType;
		}

		return blast;
	}

	public bool IsInterActAble(GameObject g)
	{
		// Returns true only for objects that have an InterActMaterial with mDetectCollision set.
		eV.InterActMaterial iam = g.GetComponent<eV.InterActMaterial> ();
		if (iam == null)
			return false;

		if (!iam.mDetectCollision)
			return false;

		return true;
	}
}
