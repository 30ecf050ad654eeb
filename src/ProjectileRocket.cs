/*
 * Unguided rocket. Fire switches it to ACCEL with the launcher's velocity, and Update adds thrust
 * along its forward axis until it passes a speed cap, then keeps a constant velocity. A rotation
 * error is picked afresh every mRotErrorFreq seconds, smoothed with SmoothDamp, and applied on top
 * of the launch rotation, so the rocket weaves around its original heading. The collider turns on
 * after mArmTime (1 s). An armed rocket detonates on an interactable contact or after
 * mDetonateTime (10 s), and only once.
 */
using UnityEngine;

public class ProjectileRocket : ProjectileBase
{
	private enum Mode
	{
		INACTIVE,
		ACCEL,
		COAST,
		DECEL
	}

	public GameObject mBlastPrefab;

	public float mAccel;

	public float mMaxVel;

	public float mDecel;

	public float mRotErrorMag;

	public float mRotErrorFreq;

	public float mRotErrorTime;

	public ScaleJitter mExhaustFlame;

	private Vector3 mVelocity;

	private Mode mMode;

	private float mRotErrorTimer;

	private Quaternion mRotOriginal;

	private Quaternion mRotErrorTarget;

	private Quaternion mRotErrorCur;

	private float mPitchCur;

	private float mPitchTarget;

	private float mPitchVel;

	private float mYawCur;

	private float mYawTarget;

	private float mYawVel;

	private DamageDoer mDamageDoer;

	private SphereCollider mCollider;

	private bool mArmed;

	private bool mDetonated;

	private float mArmTime = 1f;

	private float mDetonateTime = 10f;

	private float mMaxTotalVelSq;

	private float mTime;

	private void Awake()
	{
		mMode = Mode.INACTIVE;
		mType = TYPE.ROCKET;
		mDamageDoer = GetComponent<DamageDoer>();
		mCollider = GetComponent<SphereCollider>();
		mTime = 0f;
		if (mCollider != null)
		{
			mCollider.enabled = false;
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

	private void Update()
	{
		// Nothing runs before Fire, because Awake leaves the mode INACTIVE.
		if (mMode == Mode.INACTIVE)
		{
			return;
		}
		mTime += EvTime.deltaGameTime;
		if (!mArmed)
		{
			if (mTime > mArmTime)
			{
				mArmed = true;
				if (mCollider != null)
				{
					mCollider.enabled = true;
				}
			}
		}
		else if (mTime > mDetonateTime)
		{
			Detonate();
		}
		if (mMode == Mode.ACCEL)
		{
			// Thrust follows the current forward axis, which includes the rotation error, so the
			// weaving bends the path while accelerating.
			Vector3 vector = base.transform.forward * (mAccel * EvTime.deltaGameTime);
			mVelocity += vector;
			if (mVelocity.sqrMagnitude > mMaxTotalVelSq)
			{
				mMode = Mode.COAST;
			}
		}
		else if (mMode == Mode.COAST)
		{
		}
		UpdateRotError();
		// mRotErrorTime is the smoothing time, the rough time taken to swing to each new pitch or
		// yaw target.
		mPitchCur = Mathf.SmoothDamp(mPitchCur, mPitchTarget, ref mPitchVel, mRotErrorTime);
		mYawCur = Mathf.SmoothDamp(mYawCur, mYawTarget, ref mYawVel, mRotErrorTime);
		mRotErrorCur.eulerAngles = new Vector3(mPitchCur, mYawCur, 0f);
		// The error is applied on top of mRotOriginal rather than the current rotation, so the
		// deviations never add up over time.
		base.transform.rotation = mRotOriginal * mRotErrorCur;
		base.transform.position += mVelocity * EvTime.deltaGameTime;
		if (mTime > 4f)
		{
			// After 4 s the rocket also drops a constant 4.9 units per second. This does not feed
			// into mVelocity, so the drop does not speed up.
			base.transform.position += Vector3.down * 9.8f * EvTime.deltaGameTime * 0.5f;
		}
	}

	public override void Fire(GameObject platform, Vector3 parentVelocity)
	{
		base.Fire(platform, parentVelocity);
		mMode = Mode.ACCEL;
		mTime = 0f;
		if (mExhaustFlame != null)
		{
			mExhaustFlame.gameObject.SetActive(value: true);
		}
		mVelocity = parentVelocity;
		// The cap adds squared speeds. An inherited speed of 30 and mMaxVel of 100 give 100² + 30²
		// = 10900, about 104.4, not 130.
		mMaxTotalVelSq = mMaxVel * mMaxVel + mVelocity.sqrMagnitude;
		mRotErrorTimer = mRotErrorFreq;
		mRotOriginal = base.transform.rotation;
		MsgNewContext.Send(base.gameObject, base.transform.position, 0f);
	}

	public void UpdateRotError()
	{
		mRotErrorTimer -= EvTime.deltaGameTime;
		if (mRotErrorTimer <= 0f)
		{
			mRotErrorTimer = mRotErrorFreq;
			// Random.Range with int bounds excludes the upper bound, so 0, 1 and 2 are each
			// equally likely: +mRotErrorMag, -mRotErrorMag or 0.
			int num = Random.Range(0, 3);
			if (num == 0)
			{
				mPitchTarget = mRotErrorMag;
			}
			else if (num == 1)
			{
				mPitchTarget = 0f - mRotErrorMag;
			}
			else if (num == 2)
			{
				mPitchTarget = 0f;
			}
			num = Random.Range(0, 3);
			if (num == 0)
			{
				mYawTarget = mRotErrorMag;
			}
			else if (num == 1)
			{
				mYawTarget = 0f - mRotErrorMag;
			}
			else if (num == 2)
			{
				mYawTarget = 0f;
			}
		}
	}

	private void OnCollisionEnter(Collision clsn)
	{
		if (mArmed && IsInterActAble(clsn.gameObject))
		{
			Detonate();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (mArmed && IsInterActAble(other.gameObject))
		{
			Detonate();
		}
	}

	public void Detonate()
	{
		// Object.Destroy is deferred to the end of the frame, so this flag keeps a second contact
		// from making a second blast.
		if (mDetonated)
		{
			return;
		}
		mDetonated = true;
		MsgNewContext.Send(base.gameObject, base.transform.position, 5f);
		CreateBlast(mBlastPrefab);
		Object.Destroy(base.gameObject);
	}
}
