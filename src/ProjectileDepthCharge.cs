/*
 * Depth charge that falls under rigidbody physics after Fire. When it leaves a "WaterZone"
 * trigger, it turns kinematic and sinks along its own down axis at a speed easing toward 1. Sea
 * level is read from the y position of the water trigger it entered. Once mFuseTime has run out
 * underwater it arms. An armed charge detonates when it sinks more than mFuseDepth below sea
 * level, touches a "NavalTarget", or hits anything. Touching layer 8 ends it whether armed or not,
 * but the blast and destroyed message come only when armed.
 */
using eV;
using UnityEngine;

public class ProjectileDepthCharge : ProjectileBase
{
	public float mFuseTime;

	public float mFuseDepth;

	public GameObject mBlastPrefab;

	private float mMaxTorque = 100f;

	private Rigidbody mRb;

	private bool mIsArmed;

	private bool mIsUnderwater;

	private bool mDetonated;

	private float mSeaLevel;

	private Collider mCollider;

	private float mFuseTimer;

	private DamageDoer mDamageDoer;

	private float mCurSpeed;

	private float mCurPitch;

	private float mEnableTimer = 1.5f;

	private const float DELTATIME = 1.5f;

	private const float RUNNINGDEPTH = 2.5f;

	private const float SINKRATE = 1f;

	private const float DRAGRATE = 1f;

	private const float BOUYRATE = 0.33f;

	private const float PITCHRATE = 20f;

	private void Awake()
	{
		mType = TYPE.DEPTHCHARGE;
		mCollider = GetComponent<Collider>();
		// Starts disabled. Update turns it on once mEnableTimer runs out in kinematic mode, or
		// when the fuse expires.
		mCollider.enabled = false;
		mRb = GetComponent<Rigidbody>();
		mDamageDoer = GetComponent<DamageDoer>();
	}

	/// <summary>
	/// Unlike the three-argument Fire, this overload does not set mFuseTimer, reparent the charge
	/// or send the release messages.
	/// </summary>
	public override void Fire(GameObject platform, Vector3 velocity)
	{
		base.Fire(platform, velocity);
		mRb.isKinematic = false;
		mRb.interpolation = RigidbodyInterpolation.Interpolate;
		mRb.velocity = velocity;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "WaterZone")
		{
			mSeaLevel = other.transform.position.y;
		}
		if (other.transform.tag == "NavalTarget" && mIsArmed)
		{
			Detonate(armed: true);
		}
		// A layer 8 contact always ends the charge. The blast appears only if it was already
		// armed.
		if (other.transform.gameObject.layer == 8)
		{
			Detonate(mIsArmed);
		}
	}

	private void OnCollisionEnter(Collision collisionEvent)
	{
		if (collisionEvent.collider.transform.gameObject.layer == 8)
		{
			Detonate(mIsArmed);
		}
		else if (mIsArmed)
		{
			Detonate(armed: true);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.transform.tag == "WaterZone")
		{
			// Only the part of the velocity along the charge's forward axis is kept as the sinking
			// speed.
			Vector3 vector = Vector3.Project(mRb.velocity, base.transform.forward);
			mCurSpeed = vector.magnitude;
			mCurPitch = base.transform.rotation.eulerAngles.x;
			// eulerAngles.x lies in 0..360. Values above 180 are mapped to negative, so 350
			// becomes -10.
			if (mCurPitch > 180f)
			{
				mCurPitch -= 360f;
			}
			mIsUnderwater = true;
			// Going kinematic stops the physics motion and lets Update's sinking logic run, since
			// Update returns early while the body is non-kinematic.
			mRb.isKinematic = true;
		}
	}

	private void Update()
	{
		if (!mRb.isKinematic)
		{
			return;
		}
		mEnableTimer -= EvTime.deltaGameTime;
		if (mEnableTimer < 0f)
		{
			mCollider.enabled = true;
		}
		// An armed charge goes off below mSeaLevel - mFuseDepth. With sea level 0 and mFuseDepth
		// 20, that is any y under -20.
		if (mIsArmed && base.transform.position.y < mSeaLevel - mFuseDepth)
		{
			Detonate(armed: true);
			return;
		}
		if (mIsUnderwater)
		{
			mFuseTimer -= EvTime.deltaGameTime;
			if (mFuseTimer < 0f)
			{
				mCollider.enabled = true;
				if (!mIsArmed)
				{
					mIsArmed = true;
				}
			}
			// Speed eases toward 1 by |speed - 1| per second. At speed 11 with a 0.1 s frame the
			// step is 1, giving 10. Once within one step of 1, the speed snaps to exactly 1.
			float num = mCurSpeed - 1f;
			float num2 = Mathf.Abs(num) * 1f * EvTime.deltaGameTime;
			if (mCurSpeed > 1f + num2)
			{
				mCurSpeed -= num2;
			}
			else if (mCurSpeed < 1f - num2)
			{
				mCurSpeed += num2;
			}
			else
			{
				mCurSpeed = 1f;
			}
			// Moves along the negative local up axis, not world down, so a tilted charge drifts
			// sideways as it sinks.
			Vector3 vector = base.transform.position - mCurSpeed * EvTime.deltaGameTime * base.transform.up;
			base.transform.position = new Vector3(vector.x, vector.y, vector.z);
		}
		else
		{
			Vector3 zero = Vector3.zero;
			Vector3 normalized = Vector3.zero;
			if (mRb.velocity.magnitude > 0.01f)
			{
				// Torque of size mMaxTorque about the axis perpendicular to the forward direction
				// and world down.
				normalized = Vector3.Cross(base.transform.forward, -Vector3.up);
				normalized.Normalize();
				normalized *= mMaxTorque;
				mRb.AddTorque(normalized);
			}
		}
	}

	public override void Fire(GameObject platform, Vector3 parentVelocity, Vector3 targetPos)
	{
		base.Fire(platform, parentVelocity);
		mRb.isKinematic = false;
		mRb.interpolation = RigidbodyInterpolation.Interpolate;
		mRb.velocity = parentVelocity;
		mFuseTimer = mFuseTime;
		// Reparents to the world dynamic root while keeping the world position, so the charge no
		// longer follows the launcher.
		base.transform.SetParent(WorldManager.Instance.DynamicObjectRoot, worldPositionStays: true);
		MsgDepthChargeReleased.Send(this);
		MsgNewContext.Send(base.gameObject, base.transform.position, 0f);
	}

	public void Detonate(bool armed)
	{
		// Object.Destroy takes effect at the end of the frame, so this flag stops several contacts
		// in one frame from blasting twice.
		if (mDetonated)
		{
			return;
		}
		mDetonated = true;
		if (armed)
		{
			MsgNewContext.Send(base.gameObject, base.transform.position, 5f);
			MsgDepthChargeDestroyed.Send(this);
			CreateBlast(mBlastPrefab);
		}
		Object.Destroy(base.gameObject);
	}
}
