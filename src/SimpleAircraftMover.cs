using UnityEngine;

/// <summary>
/// Simple aircraft mover provides some simple basic movement and drifting functionality
/// as well as some simple seeking movement mode ability.
/// 
/// This can be used for a deadly meteor - that is seeks the player       
/// </summary>
public class SimpleAircraftMover : MonoBehaviour
{
	/// <summary>
	/// The move mode for this mover.
	/// </summary>
	public enum MOVEMODE
	{
		STRAIGHT,
		SEEK_OBJECT
	}


	/// <summary>
	/// The movement mode we are set to
	/// </summary>
	public MOVEMODE mMoveMode ;

	/// <summary>
	/// The target speed specified in the editor.
	/// </summary>
	[MinMaxRange(0.1f, 2.0f)]
	public FloatRange mSpeed ;

	/// <summary>
	/// If seeking - this is where we head
	/// </summary>
	public Transform mTarget ;

	/// <summary>
	/// The drift used when going straight, yaw, pitch, roll
	/// </summary>
	public float mYawDrift ;
	public float mPitchDrift ;
	public float mRollDrift ;

	/// <summary>
	/// If we are doing a crash - the roll rate
	/// </summary>
	public float mCrashRollRate ;

	private float mCurSpeed ;

	/// <summary>
	/// Cached initial direction
	/// </summary>
	private Vector3 mInitialDir ;

	/// <summary>
	/// Cached version of our velocity
	/// </summary>
	private Vector3 mVelocity ;

	private bool mCrashing = false ;
	private Quaternion mCrashTarget ;
	private Quaternion mCrashStart ;

	void Awake()
	{
		// Captured in Awake, before anything else can turn the aircraft.
		mInitialDir = transform.forward ;
	}

	void Start()
	{
		// The speed is picked once per instance, from the 0.1–2.0 range set on mSpeed.
		mCurSpeed = mSpeed.random ;
	}

	void Enable()
	{
	}

	void Update()
	{
		if (mCrashing)
		{

			// slerp to dir
			transform.rotation = Quaternion.Slerp( transform.rotation, mCrashTarget, EvTime.deltaGameTime ) ;

			// roll us
			transform.Rotate( Vector3.forward, mCrashRollRate*EvTime.deltaGameTime) ;
			transform.position += mVelocity*EvTime.deltaGameTime ;

		}

		else
		{
			// Velocity always follows the current heading. At speed 1.5 and 60 fps, the aircraft moves
			// 0.025 units per frame.
			mVelocity = transform.forward * mCurSpeed ;
			transform.position += mVelocity*EvTime.deltaGameTime ;
		}
	}

	public void TriggerCrash()
	{
		// Both rotations are captured from the heading at the moment of the crash.
		mCrashing = true ;
		mCrashStart = transform.rotation ;
		mCrashTarget = transform.rotation ;
	}
}
