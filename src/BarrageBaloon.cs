/*
 * Gives a balloon a slow random wobble around its starting local rotation and, once destroyed, a
 * scripted crash. While not crashing, pitch, yaw and roll each ease toward random targets that are
 * redrawn at random intervals. After Destroy, which can be raised through TargetBase.mOnDestroyed,
 * pitch eases toward mPitchCrash, roll spins at a random rate and the object sinks in world space.
 * It is removed when the crash time runs out.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class BarrageBaloon : MonoBehaviour
{
	public TargetBase mTargetBase;

	public float mDriftRetargetMin;
	public float mDriftRetargetMax;

	private float mDriftRetargetTimer;
	private float mDriftRetargetTime;

	public float mYawDrift;
	public float mPitchDrift;
	public float mRollDrift;

	private float mYawDriftCur;
	private float mYawDriftTarget;
	private float mYawDriftVel;
	private float mPitchDriftCur;
	private float mPitchDriftTarget;
	private float mPitchDriftVel;
	private float mRollDriftCur;
	private float mRollDriftTarget;
	private float mRollDriftVel;

	[BoxGroup( "Crash effect" )] public bool		mCrashing;
	[BoxGroup( "Crash effect" )] public float		mPitchCrash 	= 100.0f;
	[BoxGroup( "Crash effect" )] public float 		mSinkRate		= 5.0f;
	[BoxGroup( "Crash effect" )] public float		mCrashDuration	= 10.0f;
	[BoxGroup( "Crash effect" )] [MinMaxRange( -22.5f, 22.5f )] public FloatRange	mCrashRollRate;
	private float		mCrashTimer;
	private float		mCrashRollRateCur;

	private Quaternion	mInitialRot;

	private void Awake ()
	{
		// Drift and crash angles are applied on top of this rotation, so the balloon's placed
		// orientation is kept.
		mInitialRot = transform.localRotation;

		if( mTargetBase )
			mTargetBase.mOnDestroyed += Destroy;
	}

	private void OnEnable ()
	{ Reset(); }

	/// <summary>
	/// Clears the crash flag and all drift angles and velocities each time the component is
	/// enabled; the timers are left as they are.
	/// </summary>
	private void Reset ()
	{
		mCrashing = false;
		mPitchDriftCur = 0.0f;
		mYawDriftCur = 0.0f;
		mRollDriftCur = 0.0f;
		mPitchDriftTarget = 0.0f;
		mYawDriftTarget = 0.0f;
		mRollDriftTarget = 0.0f;
		mPitchDriftVel = 0.0f;
		mYawDriftVel = 0.0f;
		mRollDriftVel = 0.0f;
	}

	private void Update ()
	{
		if( mCrashing )
			UpdateCrash();
		else
			UpdateDrift();
		transform.localRotation = mInitialRot *
			Quaternion.Euler( mPitchDriftCur, mYawDriftCur, mRollDriftCur );
	}

	private void UpdateDrift ()
	{
		mPitchDriftCur = Mathf.SmoothDamp( mPitchDriftCur, mPitchDriftTarget, ref mPitchDriftVel, mDriftRetargetTime, Mathf.Infinity, EvTime.deltaGameTime );
		mYawDriftCur = Mathf.SmoothDamp( mYawDriftCur, mYawDriftTarget, ref mYawDriftVel, mDriftRetargetTime, Mathf.Infinity, EvTime.deltaGameTime );
		mRollDriftCur = Mathf.SmoothDamp( mRollDriftCur, mRollDriftTarget, ref mRollDriftVel, mDriftRetargetTime, Mathf.Infinity, EvTime.deltaGameTime );

		mDriftRetargetTimer -= EvTime.deltaGameTime;
		// The timer starts at 0, so the first Update draws targets straight away.
		if( mDriftRetargetTimer > 0.0f )
			return;

		mDriftRetargetTimer = Random.Range( mDriftRetargetMin, mDriftRetargetMax );
		// The smoothing time is 1.2 times the interval, so an angle is usually still moving when
		// the next target is drawn.
		mDriftRetargetTime = mDriftRetargetTimer * 1.2f;

		// Targets span plus or minus half of each drift setting; for example, an mYawDrift of 10
		// gives a yaw target between -5 and 5 degrees.
		mYawDriftTarget 	= ( Random.value - 0.5f ) * mYawDrift;
		mRollDriftTarget 	= ( Random.value - 0.5f ) * mRollDrift;
		mPitchDriftTarget	= ( Random.value - 0.5f ) * mPitchDrift;
	}

	private void UpdateCrash ()
	{
		mCrashTimer -= EvTime.deltaGameTime;
		if( mCrashTimer <= 0.0f )
		{
			// This call passes the GameObject, so it resolves to Unity's Object.Destroy rather
			// than the parameterless Destroy below, which only starts the crash.
			Destroy( gameObject );
			return;
		}

		mPitchDriftCur = Mathf.SmoothDamp( mPitchDriftCur, mPitchCrash, ref mPitchDriftVel, 5.0f, Mathf.Infinity, EvTime.deltaGameTime );
		mRollDriftCur += mCrashRollRateCur * EvTime.deltaGameTime;
		// Sinks mSinkRate units per second straight down in world space, whatever the balloon's
		// rotation.
		transform.Translate( 0.0f, -mSinkRate * EvTime.deltaGameTime, 0.0f, Space.World );
	}

	public void Destroy ()
	{
		mCrashing = true;
		mCrashTimer = mCrashDuration;
		// The roll rate is drawn once per crash from mCrashRollRate, limited to ±22.5 by its
		// attribute.
		mCrashRollRateCur = mCrashRollRate.random;
	}

	private float CalcGroundElv ()
	{
		return 0.0f;
	}
}
