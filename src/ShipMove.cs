/*
 * Drives a ship on the water: it cruises forward and, after a delay, turns steadily. Once
 * ShipIsLost or OnSinking is called, it sinks along its own up axis while rolling (torpedo) or
 * pitching (other hits). It stops for good when it reaches the seabed height found by a downward
 * raycast. Reset runs on each enable and clears the sinking state.
 */
using UnityEngine;
using eV.Events ;
using eV ;

public class ShipMove : MonoBehaviour 
{
	public bool mMoving ;
	public bool mTurning ;
	public float mCruiseRate = 20.0f ;
	public float mTurnRate = 10.0f ;
	public float mTime2Turn = 15.0f ;

	private float mRotAngle ;
	private Rigidbody mRb ;
	private float mFwdRate ;
	private bool mIsTurning = false ;

	private bool mIsSinking = false ;
	private float mSinkRate = -0.5f ;
	private float mRollRate = 0.875f ;
	private float mPitchRate = 0.5f ;
	private bool mTorpedoed = false ;
	private bool mStuck = false ;
	private float mSeabed ;

	const float ROLL_RATE = 0.875f ;
	const float PITCH_RATE = 0.5f ;
	const float ROLL_PITCH_TIME = 40.0f ;

	private float mRollPitchTimer ;

	void OnEnable()
	{
		Reset() ;
	}

	void Reset()
	{
		mRb = GetComponent<Rigidbody>() ;

		// If we have a rigidbody, set it to kinematic so we
		// don't get issues from not moving it through the
		// physics engine.
		if (mRb != null)
		{
		    mRb.isKinematic = true ;
		}

		mRotAngle = 0 ;

		mIsSinking = false ;
		mTorpedoed = false ;
		mStuck = false ;

		mRollPitchTimer = ROLL_PITCH_TIME ;
	}


	void Update ()
	{
		// Once the seabed is reached, the ship is frozen and no longer moves at all.
		if (mStuck) return ;

		// mTime2Turn itself is counted down and Reset does not restore it, so a ship that is
		// re-enabled and has already turned starts turning again straight away.
		if (mMoving && mTurning && !mIsTurning) 
		{
			mTime2Turn -= EvTime.deltaGameTime ;
			if (mTime2Turn <= 0)
			{
				mIsTurning = true ;
			}
		}

		mFwdRate = 0 ;
		if (mMoving) 
		{
			mFwdRate = mCruiseRate ;
		}

		if (mIsTurning) 
		{
			// The value is degrees per frame, so mTurnRate 10 turns the ship 10 degrees per
			// second. It is never reset to zero, so a turning ship keeps circling.
			mRotAngle = mTurnRate * EvTime.deltaGameTime ;
		}


		if (!mIsSinking) 
		{
			transform.Rotate( Vector3.up * mRotAngle ) ;
			transform.Translate( Vector3.forward * (mFwdRate * EvTime.deltaGameTime) ) ;
		}
		else
		{

			// Update roll/pitch
			mRollPitchTimer -= EvTime.deltaGameTime ;
			if (mTorpedoed) 
			{
				// A torpedoed ship rolls for the first 40 seconds of sinking, then keeps sinking
				// level.
				if (mRollPitchTimer > 0)
				{
					transform.Rotate( Vector3.forward * (mRollRate * EvTime.deltaGameTime) ) ;
				}

				transform.Translate( Vector3.up * (mSinkRate*EvTime.deltaGameTime) ) ;

				// Check if it's stuck
				if (mSeabed >= transform.position.y)
				{
					mStuck = true ;
				}

			}
			else 
			{
				// Other hits pitch the bow for 40 seconds, then pitch it back for the next 40
				// seconds, which roughly undoes the tilt before all rotation stops.
				if (mRollPitchTimer > 0)
				{
					transform.Rotate( Vector3.right * (mPitchRate * EvTime.deltaGameTime) ) ;
				}
				else
				if (mRollPitchTimer > -ROLL_PITCH_TIME)
				{
					transform.Rotate( Vector3.right * (-mPitchRate * EvTime.deltaGameTime) ) ;
				}

				transform.Translate( Vector3.up * (mSinkRate*EvTime.deltaGameTime) ) ;

				// Check if it's stuck
				if (mSeabed >= transform.position.y)
				{
					mStuck = true ;
				}
			}
		}
	}

	public void ShipIsLost(ProjectileBase.TYPE hitBy)
	{
		RaycastHit hit ;
		LayerMask wm = LayerMask.GetMask( new string[] { "Terrain" } ) ;      

		mIsSinking = true ;

		// calc how far we can go down till we hit bottom
		if (Physics.Raycast( transform.position, Vector3.down, out hit, float.PositiveInfinity, wm ))
		{
			// The seabed is stored as a world height, for example a ship at y 0 with ground 30
			// units below gets -30. The sinking code compares it against transform.position.y.
			mSeabed = transform.position.y - hit.distance ;
		}

		if (hitBy == ProjectileBase.TYPE.TORPEDO)
		{
			mTorpedoed = true ;
		}
	}


	public void OnSinking(DamageTaker.DamageInfo damageInfo)
	{
		ShipIsLost(damageInfo.projectileType);
	}

	public void Destroy()
	{
	}
}
