/*
 * A bomb that waits kinematic, with its collider off, until Fire releases it with the carrier's
 * velocity. After mFuseTime of game time it arms and turns its collider on. Once armed, it
 * detonates on any collision or when it falls more than Y_ERROR below the target's height.
 * Detonate runs only once: it sends messages, invokes mOnDetonate, spawns the blast and destroys
 * the bomb.
 */
using UnityEngine;

public class ProjectileBomb : ProjectileBase 
{
	public float mFuseTime = 0;

	public GameObject mBlastPrefab = null;

	Rigidbody mRb;
	float mTimer;
	bool mIsArmed;
	bool mDetonated;

	Collider mCollider;
	float mFuseTimer;
	float mTimeToImpact;
	float mMaxTorque = 1.5f;
	float mMinY = -100;
	Vector3 mSumOfTorques = Vector3.zero;
	const float DELTATIME = 0.25f;
	const float Y_ERROR = 1.1f;

	void Awake ()
	{
		mType = TYPE.BOMB;

		mCollider = GetComponent<Collider> ();
		// While held, the bomb is kinematic and has no active collider, so it neither falls nor
		// collides until Fire is called.
		mCollider.enabled = false;
		mRb = GetComponent<Rigidbody>();
		mRb.isKinematic = true;
		mRb.interpolation = RigidbodyInterpolation.None;
	}
	
	void OnCollisionEnter (Collision collisionEvent)
	{	
		if (!mIsArmed)
			return;

		Detonate();
	}	

	void Update () 
	{
		// Nothing runs until Fire makes the body non-kinematic.
		if (mRb.isKinematic)
			return;

		mTimeToImpact += EvTime.deltaGameTime;

		if (!mIsArmed)
		{
			mFuseTimer -= EvTime.deltaGameTime;
			if (mFuseTimer < 0)
			{
				mCollider.enabled = true;
				mIsArmed = true;
			}
		}
		else
		{
			if (transform.position.y < mMinY)
			{
				Detonate ();
			}
		}

		mTimer -= EvTime.deltaGameTime;

		mSumOfTorques = Vector3.zero;

		if (mRb.velocity.magnitude > 0.01f)
		{
			// Torque about the cross product of nose and velocity swings the nose toward the
			// direction of travel. Normalising the axis keeps the torque's size fixed at
			// mMaxTorque.
			Vector3 t = Vector3.Cross(transform.forward, mRb.velocity);
			t.Normalize();
			t *= mMaxTorque;
			mSumOfTorques = t;
		}
		
		mTimer = DELTATIME;
	}

	void FixedUpdate ()
	{
		// The torque computed in Update is applied at the physics rate and keeps the last frame's
		// value between Update calls.
		mRb.AddTorque (mSumOfTorques);
	}

	public override void Fire (GameObject platform, Vector3 parentVelocity, Vector3 targetPos)
	{
		base.Fire (platform, parentVelocity);

		mRb.isKinematic = false;
		mRb.interpolation = RigidbodyInterpolation.Interpolate;
		mRb.velocity = parentVelocity;
		mTimer = 0.5f;

		mFuseTimer = mFuseTime;
		// For example, a target at y = 20 gives mMinY = 18.9, so once armed the bomb detonates
		// below that height even without a collision.
		mMinY = targetPos.y - Y_ERROR;

		transform.SetParent(eV.WorldManager.Instance.DynamicObjectRoot.transform, true);

		MsgBombReleased.Send (this);

		MsgNewContext.Send (gameObject, transform.position, 0);
	}

	public void Detonate ()
	{
		// Both a collision and the height check can call this method, so the flag makes sure the
		// messages and the blast happen only once.
		if (mDetonated)
			return;
		mDetonated = true;

		MsgNewContext.Send (gameObject, transform.position, 5);
		MsgBombDestroyed.Send (this);

		if (mOnDetonate != null)
			mOnDetonate.Invoke ();

		CreateBlast (mBlastPrefab);

		Destroy(gameObject);
	}
}
