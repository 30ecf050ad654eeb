/*
 * Torpedo that ignores Update and contact events until it is released, either by Fire or at Awake
 * when mNoParent is set. Once released it falls as a physics body. When it leaves a "WaterZone"
 * trigger, it turns kinematic and runs underwater. There, Update eases its speed toward 34.4 and
 * its depth toward 2.5 below the recorded sea level, levels its pitch, and arms it after
 * mFuseTime. An interactable contact ends it with a blast if armed, and other collisions end it
 * without one, as does running for 100 s. DestroyTorpedo acts only once.
 */
using eV;
using UnityEngine;

public class ProjectileTorpedo : ProjectileBase
{
	public float mFuseTime;

	public GameObject mBlastPrefab;

	public bool mNoParent;

	public Transform mTrailParent;

	private float mMaxTorque = 100f;

	private Rigidbody mRb;

	private bool mIsArmed;

	private bool mIsUnderwater;

	private float mSeaLevel;

	private Collider mCollider;

	private float mFuseTimer;

	private DamageDoer mDamageDoer;

	private float mCurSpeed;

	private float mCurPitch;

	private float mRunTimer = 100f;

	private float mEnableTimer = 1.5f;

	private TargetBase mTargetBase;

	private bool mIsReleased;

	private bool mDetonated;

	private float mSmoothTime = 2.5f;

	private float mCurVelocityPos;

	private float mCurVelocityDepth;

	private const float DELTATIME = 1.5f;

	private const float RUNNINGDEPTH = 2.5f;

	private const float RUNNINGSPEED = 34.4f;

	private const float DRAGRATE = 1f;

	private const float BOUYRATE = 0.33f;

	private const float PITCHRATE = 20f;

	private void Awake()
	{
		mType = TYPE.TORPEDO;
		mCollider = GetComponent<Collider>();
		mCollider.enabled = false;
		mRb = GetComponent<Rigidbody>();
		// Kinematic until release, so physics does not move it while it is still attached.
		mRb.isKinematic = true;
		mDamageDoer = GetComponent<DamageDoer>();
		mTargetBase = GetComponent<TargetBase>();
		if (mNoParent)
		{
			mRb.isKinematic = false;
			mRb.interpolation = RigidbodyInterpolation.Interpolate;
			// An mNoParent torpedo launches itself at 50 units per second along its forward axis
			// as soon as it wakes.
			mRb.velocity = base.transform.forward * 50f;
			mIsReleased = true;
		}
	}

	private void Start()
	{
		// The collider is turned on later by Update's mEnableTimer or by the fuse.
		mCollider.enabled = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!mIsReleased)
		{
			return;
		}
		// Layer 4, Unity's built-in Water layer, sets the sea level just as the "WaterZone" tag
		// does.
		if (other.transform.tag == "WaterZone" || other.gameObject.layer == 4)
		{
			mSeaLevel = other.transform.position.y;
		}
		else if (IsInterActAble(other.gameObject))
		{
			DestroyTorpedo(mIsArmed);
		}
	}

	private void OnCollisionEnter(Collision clsn)
	{
		if (mIsReleased)
		{
			if (clsn.gameObject.layer == 4)
			{
				// Water-layer contacts are ignored instead of destroying the torpedo.
				return;
			}
			if (IsInterActAble(clsn.gameObject))
			{
				DestroyTorpedo(mIsArmed);
			}
			else
			{
				// A non-interactable collision removes the torpedo with no blast or destroyed
				// message.
				DestroyTorpedo(armed: false);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (mIsReleased && !(other.transform.tag != "WaterZone"))
		{
			Vector3 vector = Vector3.Project(mRb.velocity, base.transform.forward);
			mCurSpeed = vector.magnitude;
			mCurPitch = base.transform.rotation.eulerAngles.x;
			if (mCurPitch > 180f)
			{
				mCurPitch -= 360f;
			}
			mIsUnderwater = true;
			mRb.isKinematic = true;
		}
	}

	private void Update()
	{
		if (!mIsReleased)
		{
			return;
		}
		if (!mCollider.enabled)
		{
			// mEnableTimer counts down only while the collider is off, so the collider comes on
			// 1.5 s after release unless the fuse turns it on first.
			mEnableTimer -= EvTime.deltaGameTime;
			if (mEnableTimer < 0f)
			{
				mCollider.enabled = true;
			}
		}
		if (mIsUnderwater)
		{
			UpdateUnderwater();
		}
		else
		{
			UpdateFreeFall();
		}
	}

	private void UpdateFreeFall()
	{
	}

	private void UpdateUnderwater()
	{
		mFuseTimer -= EvTime.deltaGameTime;
		if (mFuseTimer <= 0f)
		{
			mCollider.enabled = true;
			if (!mIsArmed)
			{
				// Arming happens once, and the TargetBase effect is triggered at that moment.
				mIsArmed = true;
				if (mTargetBase != null)
				{
					mTargetBase.GenerateEffect();
				}
			}
		}
		mRunTimer -= EvTime.deltaGameTime;
		if (mRunTimer < 0f)
		{
			DestroyTorpedo(armed: false);
			return;
		}
		// SmoothDamp eases the speed toward 34.4 with a 2.5 s smoothing time.
		mCurSpeed = Mathf.SmoothDamp(mCurSpeed, 34.4f, ref mCurVelocityPos, mSmoothTime);
		Vector3 vector = base.transform.position + mCurSpeed * EvTime.deltaGameTime * base.transform.forward;
		// Depth below sea level is eased toward 2.5. With sea level 0 and the torpedo at y = -10,
		// the depth of 10 shrinks toward 2.5, so y rises toward -2.5.
		vector.y = mSeaLevel - Mathf.SmoothDamp(mSeaLevel - vector.y, 2.5f, ref mCurVelocityDepth, mSmoothTime);
		base.transform.position = new Vector3(vector.x, vector.y, vector.z);
		RotateToHorizontal();
		if (mTrailParent != null)
		{
			Vector3 position = mTrailParent.position;
			// Keeps the trail object level with the water surface while the torpedo runs below it.
			position.y = mSeaLevel;
			mTrailParent.position = position;
		}
	}

	private void RotateToHorizontal()
	{
		Vector3 forward = base.transform.forward;
		forward.y = 0f;
		Quaternion b = Quaternion.LookRotation(forward, Vector3.up);
		// Blends toward a level heading by deltaGameTime * 20 of the remaining angle. A 0.02 s
		// frame closes 40% of the gap.
		base.transform.rotation = Quaternion.Lerp(base.transform.rotation, b, EvTime.deltaGameTime * 20f);
	}

	public override void Fire(GameObject platform, Vector3 parentVelocity, Vector3 targetPos)
	{
		mIsReleased = true;
		base.Fire(platform, parentVelocity, targetPos);
		mRb.isKinematic = false;
		mRb.interpolation = RigidbodyInterpolation.Interpolate;
		mRb.velocity = parentVelocity;
		mFuseTimer = mFuseTime;
		// Reparents to the world dynamic root while keeping the world position, so the torpedo
		// leaves the launcher behind.
		base.transform.SetParent(WorldManager.Instance.DynamicObjectRoot, worldPositionStays: true);
		MsgTorpedoReleased.Send(this);
		MsgNewContext.Send(base.gameObject, base.transform.position, 0f);
	}

	public void DestroyTorpedo(bool armed)
	{
		if (mDetonated)
		{
			return;
		}
		mDetonated = true;
		if (armed)
		{
			MsgNewContext.Send(base.gameObject, base.transform.position, 5f);
			MsgTorpedoDestroyed.Send(this);
			CreateBlast(mBlastPrefab);
		}
		Object.Destroy(base.gameObject);
	}
}
