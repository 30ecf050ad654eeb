/*
 * Pooled bullet that flies straight, with optional gravity, for a fixed lifespan. The one-call
 * Spawn takes an instance from the "ProjectileBullet" pool, then Setup aims it with a random
 * spread and computes its velocity. Fire then resets the lifetime timer and attaches a pooled
 * trail. Update moves the bullet each frame, turns the collider on once mFuseTime has passed since
 * Fire, and calls Destroy when the timer runs out. A contact with an interactable object also
 * calls Destroy, which shuts down the trail and returns the bullet to the pool.
 */
using PathologicalGames;
using System;
using UnityEngine;

public class ProjectileBullet : ProjectileBase
{
	public float mMuzzleVelocity = 400f;

	public bool mEnableGravity = true;

	public float mLifespan = 2f;

	public float mFuseTime = 0.1f;

	public float mErrorAngle = 1f;

	private Vector3 mVelocity = default(Vector3);

	public BulletTrail2 mTrailPrefab;

	private float mTimer;

	private bool mAlive;

	private BulletTrail2 mTrail;

	private DamageDoer mDamageDoer;

	private Collider mCollider;

	private float mHalfLength = 5f;

	public static ProjectileBullet Spawn(ProjectileBase prefab)
	{
		// Returns the pooled instance without placing or firing it. The caller must call Setup and
		// then Fire before the bullet moves.
		Transform transform = PoolManager.Pools["ProjectileBullet"].Spawn(prefab.transform);
		if (transform == null)
		{
			return null;
		}
		return transform.GetComponent<ProjectileBullet>();
	}

	public static ProjectileBullet Spawn(ProjectileBase prefab, Transform parent, Vector3 position, Quaternion rotation, Vector3 parentVelocity)
	{
		Transform transform = PoolManager.Pools["ProjectileBullet"].Spawn(prefab.transform);
		if (transform == null)
		{
			return null;
		}
		ProjectileBullet component = transform.GetComponent<ProjectileBullet>();
		if (component == null)
		{
			return null;
		}
		// Setup must come before Fire, because Fire hands mPlatform and mPlatformVelocity, which
		// Setup stores, to the trail.
		component.Setup(parent, position, rotation, parentVelocity);
		component.Fire();
		return component;
	}

	public static void Despawn(ProjectileBullet h)
	{
		if (h == null)
		{
			return;
		}
		h.Despawn();
	}

	public void Despawn()
	{
		PoolManager.Pools["ProjectileBullet"].Despawn(base.transform);
	}

	public void Awake()
	{
		mType = TYPE.BULLET;
		mCollider = GetComponent<Collider>();
		if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		mDamageDoer = GetComponent<DamageDoer>();
	}

	public void Init()
	{
		// Returns the instance to the pool and clears its trail and alive state.
		Destroy();
	}

	public void SetupTowards(Transform parentTransform, Vector3 parentVel)
	{
		base.transform.LookAt(parentTransform);
		Vector3 zero = Vector3.zero;
		zero.x = 0f;
		zero.y = 0f;
		// Speed gets up to 10% random extra. With mMuzzleVelocity 400, the speed along the
		// bullet's forward axis lies between 400 and 440.
		zero.z = mMuzzleVelocity + UnityEngine.Random.Range(0f, mMuzzleVelocity * 0.1f);
		zero = base.transform.rotation * zero;
		mVelocity = parentVel + zero;
		if (mCollider != null)
		{
			mCollider.enabled = false;
		}
	}

	public void Setup(Transform parentTransform, Vector3 parentVel)
	{
		Setup(parentTransform, parentTransform.position, parentTransform.rotation, parentVel);
	}

	public void Setup(Transform parent, Vector3 position, Quaternion rotation, Vector3 parentVel)
	{
		Vector3 zero = Vector3.zero;
		// mErrorAngle is the full spread, split evenly to each side. The default 1 gives pitch and
		// yaw offsets in [-0.5, 0.5] degrees.
		float num = mErrorAngle * 0.5f;
		mPlatform = parent.gameObject;
		mPlatformVelocity = parentVel;
		if ((bool)mDamageDoer)
		{
			mDamageDoer.mOwner = mPlatform;
		}
		base.transform.position = position;
		base.transform.rotation = rotation * Quaternion.Euler(UnityEngine.Random.Range(-num, num), UnityEngine.Random.Range(-num, num), 0f);
		// The start point is pushed mHalfLength (5 units) ahead along the already-jittered forward
		// direction.
		base.transform.position += base.transform.forward * mHalfLength;
		zero.x = 0f;
		zero.y = 0f;
		zero.z = mMuzzleVelocity + UnityEngine.Random.Range(0f, mMuzzleVelocity * 0.1f);
		zero = base.transform.rotation * zero;
		// The platform velocity is added, so the bullet carries the shooter's motion on top of its
		// muzzle speed.
		mVelocity = parentVel + zero;
		if (mCollider != null)
		{
			mCollider.enabled = false;
		}
	}

	public void Update()
	{
		mTimer -= EvTime.deltaGameTime;
		if (mTimer < 0f)
		{
			// There is no return after Destroy, so this frame's gravity and movement below still
			// run.
			Destroy();
		}
		if (mEnableGravity)
		{
			mVelocity.y -= 9.8f * EvTime.deltaGameTime;
		}
		// Moves localPosition, so if the bullet has a parent, mVelocity is applied in the parent's
		// space.
		base.transform.localPosition += mVelocity * EvTime.deltaGameTime;
		// mLifespan - mTimer is the time since Fire. With defaults 2 and 0.1, the collider turns
		// on once mTimer drops below 1.9.
		if (mCollider != null && !mCollider.enabled && mLifespan - mTimer > mFuseTime)
		{
			mCollider.enabled = true;
		}
	}

	public override void SetClassify(Classify c)
	{
		base.SetClassify(c);
		if (mDamageDoer != null)
		{
			mDamageDoer.mClassify = mClassify;
		}
	}

	public override void Fire()
	{
		base.gameObject.SetActive(true);
		mTimer = mLifespan;
		mAlive = true;
		if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		// A trail is spawned only when none is attached. Destroy clears mTrail, so each new flight
		// gets a fresh trail.
		if (mTrail == null && mTrailPrefab != null)
		{
			mTrail = PoolManager.Pools["ProjectileBullet"].Spawn(mTrailPrefab.transform).GetComponent<BulletTrail2>();
			mTrail.Initialize(base.gameObject, mPlatform, mPlatformVelocity);
		}
	}

	public void Destroy()
	{
		if (mTrail != null)
		{
			mTrail.Shutdown();
			mTrail = null;
		}
		// The bullet goes back to the pool first, then its timer and alive flag are cleared, so
		// IsAlive reports false afterwards.
		Despawn();
		mTimer = 0f;
		mAlive = false;
	}

	public bool IsAlive()
	{
		return mAlive;
	}

	private void OnCollisionEnter(Collision clsn)
	{
		if (IsInterActAble(clsn.gameObject))
		{
			Destroy();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (IsInterActAble(other.gameObject))
		{
			Destroy();
		}
	}
}
