/*
 * Marks where an aircraft starts and holds the snapshot a spawner applies. ExecuteInEditMode makes
 * Awake and Start run in the editor too, so the snapshot's pose keeps following the object's
 * transform. GetFromAircraft captures the input state and rigidbody motion from an aircraft in the
 * scene. SetupVelocity sets a forward speed along the point's heading.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AircraftStartPoint : MonoBehaviour
{
	public bool			mEnablePhysics;
	public AircraftStateSnapshot mState = new AircraftStateSnapshot();
	public bool 		mOnGround = true;
	public bool			mUseAircraftCruiseSpeed = true;

	public bool OnGround 
	{ 
		get { return mOnGround; } 
	}

	[Header("Requested Speed - for Setup Velocity")]	
	public float		mRequestedSpeed;

	void Awake()
	{
		mState.mPosition = transform.position;
		mState.mRotation = transform.rotation;
	}

	void Start()
	{
		mState.mPosition = transform.position;
		mState.mRotation = transform.rotation;
	}

	void OnDrawGizmos()
	{
		DrawGizmos( false );
	}

	void OnDrawGizmosSelected()
	{
		DrawGizmos( true );
	}

	void DrawGizmos( bool selected )
	{ 
		if ( selected )
		{
			Gizmos.color = new Color(0, 1, 0, 0.8F);
		}
		else
		{
			// Alpha is zero when not selected, so the sphere, wire sphere and heading line all
			// draw fully transparent and only show up once selected.
			Gizmos.color = new Color(0, 1, 0, 0);
		}
		Gizmos.DrawSphere( transform.position, 5.0f);
		Gizmos.DrawWireSphere( transform.position, 5.0f);

		// Draw line in the direction of heading
		Vector3	p2 = transform.position + transform.forward*500;
		Gizmos.DrawLine( transform.position, p2 );
	}


	public void GetFromAircraft()
	{
		// Get a snapshot of the last flown aircraft, this allows us to position and set input states
		//
		AircraftState ais = FindObjectOfType<AircraftState>();
		
		if ( ais != null ) {
			mState.SetInputState( ais );
		}
		
		AircraftBase ab = FindObjectOfType<AircraftBase>();

		if ( ab != null ) 
		{
			Rigidbody rb = ab.gameObject.GetComponent<Rigidbody>();

			if ( rb != null ) 
			{
				// Copy the position and velocity information from that aircraft
				mState.mPosition = rb.position;
				mState.mRotation = rb.rotation;
				mState.mVelocity = rb.velocity;
				mState.mAngularVelocity = rb.angularVelocity;

				// Sets the sampled rigidbody to dynamic or kinematic to match mEnablePhysics.
				if ( mEnablePhysics )
				{
					rb.isKinematic = false;
				}
				else 
				{
					rb.isKinematic = true;
				} 
			}
		}
	}

	public void SetupVelocity()
	{
		Vector3	vel;
		vel = new Vector3();
		vel.Set( 0, 0, mRequestedSpeed );
		
		// The speed runs along local +Z and is then rotated into world space. For example, 100
		// with a 90 degree yaw gives a velocity of (100, 0, 0).
		mState.mVelocity = transform.rotation * vel;
	}
}
