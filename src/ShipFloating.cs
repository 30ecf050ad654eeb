using UnityEngine;
using eV;

/// <summary>
/// Adds simple drifting to a ship.  This allows it to drift
/// independent of it's vertical posiiton - which is controlled
/// by a separate script.
/// </summary>
public class ShipFloating : MonoBehaviour 
{
	/// <summary>
	/// The period of time between when we change drift direction
	/// </summary>
	public float mDriftRetargetMin ;

	/// <summary>
	/// The maximum amount of time between drift direction changes
	/// </summary>
	public float mDriftRetargetMax ;

	/// <summary>
	/// The maximum drift in yaw
	/// </summary>
	public float mYawDrift ;

	/// <summary>
	/// The maximum drift in pitch
	/// </summary>
	public float mPitchDrift ;

	/// <summary>
	/// The maximum drift in roll
	/// </summary>
	public float mRollDrift ;

	/// <summary>
	/// If true, we will only update the position of the object if we think it'll be seen by the player.
	/// </summary>
	public bool mSkipIfCulled = true ;

	/// <summary>
	/// How far away until I think an object will be visible.
	/// </summary>
	public float mCullDist = 2000.0f ;

	/// <summary>
	/// The current drift time
	/// </summary>
	private float mDriftRetargetTimer ;

	/// <summary>
	/// The curent drift retarget time
	/// </summary>
	private float mDriftRetargetTime ;

	/// <summary>
	/// Drift properties
	/// </summary>
	private float mYawDriftCur = 0.0f ;
	private float mYawDriftTarget = 0.0f ;
	private float mYawDriftVel = 0.0f ;
	private float mPitchDriftCur = 0.0f ;
	private float mPitchDriftTarget = 0.0f ;
	private float mPitchDriftVel = 0.0f ;
	private float mRollDriftCur = 0.0f ;
	private float mRollDriftTarget = 0.0f ;
	private float mRollDriftVel = 0.0f ;

	/// <summary>
	/// The initial rotation of the ship
	/// </summary>
	private Quaternion mInitialRot ;

	/// <summary>
	/// This flag gets set if the object needs an update.
	/// </summary>
	private bool mNeedUpdate ;

	/// <summary>
	/// Sets up the initial position of the ship.
	/// </summary>
	void Awake()
	{
		// Drift is always applied on top of this rotation, so any local rotation set by other code
		// after Awake is overwritten.
		mInitialRot = transform.localRotation ;
		mNeedUpdate = true ;
	}

	/// <summary>
	/// This function is called when re-enabled
	/// </summary>
	void OnEnable()
	{
		// Only the drift angles, targets and velocities are cleared. The retarget timer and
		// smoothing time keep their old values.
		Reset() ;
	}

	/// <summary>
	/// Set the initial instance properties for the script.
	/// </summary>
	void Reset()
	{
		mPitchDriftCur = 0.0f ;
		mYawDriftCur = 0.0f ;
		mRollDriftCur = 0.0f ;

		mPitchDriftTarget = 0.0f ;
		mYawDriftTarget = 0.0f ;
		mRollDriftTarget = 0.0f ;

		mPitchDriftVel = 0.0f ;
		mYawDriftVel = 0.0f ;
		mRollDriftVel = 0.0f ;
	}


	void OnWillRenderObject() 
	{
		if (!mSkipIfCulled)
			return ;

		// find distance from camera
		if (Camera.current.transform.DistanceToSqr( transform ) < (mCullDist * mCullDist))
		{
			// Any camera that renders the ship within mCullDist flags an update. The distance is
			// compared squared, so 2000 becomes 4,000,000.
			mNeedUpdate = true ;
		}
	}

	/// <summary>
	/// Monobehavior Update override
	/// </summary>
	void Update()
	{
		// The flag is cleared after each update. While the ship is unseen, the drift timers don't
		// advance, so the drift pauses rather than catching up.
		if (mNeedUpdate || !mSkipIfCulled)
		{
			// Update drift
			UpdateDrift() ;

			// Set the drift
			transform.localRotation = mInitialRot * Quaternion.Euler( mPitchDriftCur, mYawDriftCur, mRollDriftCur );
			mNeedUpdate = false ;
		}
	}

	/// <summary>
	/// Updates the drift amount and direction.  This is how
	/// we provide simple drifting within a margin. Neat.
	/// </summary>
	void UpdateDrift()
	{
		// Lerp the current drift is towards the target
		mPitchDriftCur = Mathf.SmoothDamp( mPitchDriftCur, mPitchDriftTarget, ref mPitchDriftVel, mDriftRetargetTime, float.PositiveInfinity, EvTime.deltaGameTime ) ;
		mYawDriftCur = Mathf.SmoothDamp( mYawDriftCur, mYawDriftTarget, ref mYawDriftVel, mDriftRetargetTime, float.PositiveInfinity, EvTime.deltaGameTime ) ;
		mRollDriftCur = Mathf.SmoothDamp( mRollDriftCur, mRollDriftTarget, ref mRollDriftVel, mDriftRetargetTime, float.PositiveInfinity, EvTime.deltaGameTime ) ;

		// Check if it's time to retarget our drift
		mDriftRetargetTimer -= EvTime.deltaGameTime ;

		// The timer starts at 0, so the first update picks a target straight away.
		if (mDriftRetargetTimer > 0)
			return ;

		// Time to retarget.
		mDriftRetargetTimer = Random.Range(mDriftRetargetMin, mDriftRetargetMax) ;
		// The smoothing time is 1.2× the interval, so a target is seldom reached before the next
		// one is picked. For example, a 5 s interval gives 6 s of smoothing.
		mDriftRetargetTime = mDriftRetargetTimer * 1.2f ;
		// Targets span ±half of each maximum; for example, mYawDrift 4 gives -2 to 2 degrees.
		mYawDriftTarget = (Random.value - 0.5f) * mYawDrift  ;
		mRollDriftTarget = (Random.value - 0.5f) * mRollDrift ;
		mPitchDriftTarget = (Random.value - 0.5f) * mPitchDrift ;
	}

	// Calculates the surface depth at current position
	float CalcGroundElv()
	{
		return 0.0f ;
	}
}
