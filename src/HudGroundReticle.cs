using UnityEngine;

/// <summary>
/// Ground marker at the point the aircraft reaches in four seconds, projected onto terrain or water
/// and eased toward.
/// </summary>
public class HudGroundReticle : MonoBehaviour {

	public Renderer mRenderer;
	
	// The point we're offseting (in the trajectory calc) to make the projected point along the trajectory
	public float mSpeed = 10.0f; // how quickly to lerp to the next impact point
	public float mMinDist = 10.0f; // This should get overridden by how high the aircraft is
		
	private Vector3 mImpactPoint = Vector3.zero;
	private LayerMask mRaycastMask;
	
	private Vector3 mReticlePos = Vector3.zero;

	private Vector3 mPlatformVelocity;
	private Vector3 mPlatformPosition;
	
	private bool	mRemoteSet;		// If the reticle was set externally, don't do other calcs
	private bool	mForceSet;		// When the reticle goes behind the aircraft, it needs reset to snap to the new pos
	
	// Used to theoretically allow the reticle position
	// to be set from another source
	public Vector3 ImpactPoint
	{
		get { return mImpactPoint; }
		// Once set from outside, mRemoteSet stays true and the four-second prediction is no longer
		// used.
		set { mImpactPoint = value; mRemoteSet = true; }
	}
	
	// The velocity of the platform we are reticling against
	public Vector3 PlatformVelocity
	{
		get { return mPlatformVelocity; }
		set { mPlatformVelocity = value; }
	}

	// Used to store the platform's position, cuz we need it in places we don't ave a ref to it
	public Vector3 PlatformPosition
	{
		get { return mPlatformPosition; }
		set { mPlatformPosition = value; }
	}

	///////////////////////////////////////////////////////////
	// Unity component overrides
	///////////////////////////////////////////////////////////
	void Awake()
	{
		mRaycastMask = (LayerMask)LayerMask.GetMask("Terrain", "Water");
		mRenderer = this.GetComponent<Renderer>();
	}
	
	void Update()
	{		
		CalcImpactPoint();
		UpdateReticle();			
	}
	
	///////////////////////////////////////////////////////////
	// Private interface
	///////////////////////////////////////////////////////////	
	// Calculate a point in front of the aircraft, four seconds along the aircraft's velocity,
	// unless the point was set from another source.
	void CalcImpactPoint()
	{
		if(!mRemoteSet)
		{
			// Velocity (0,-10,50) from position (0,300,0) gives (0,260,200).
			mImpactPoint = mPlatformPosition + (mPlatformVelocity * 4.0f);
		}
	}



    /// <summary>
    /// Makes the next update snap to the point instead of easing toward it.
    /// </summary>
    public void ResetPos()
    {
        mForceSet = true;
        Update();
    }

	// Updates the reticle's transform to orient it Normal to the ground, and hides it
	// when the aircraft is not high enough above the impact point
	private void UpdateReticle()
	{
		if(mRenderer != null)
		{
			// Compares height above the predicted point, not above the ground under it.
			float altitide = mPlatformPosition.y - mImpactPoint.y;
			if(altitide > mMinDist)
			{
				mRenderer.enabled = true;
			}
			else
			{
				mRenderer.enabled = false;
			}
		}
		Vector3 rayStart;
		rayStart.x = mImpactPoint.x;
		// The ray starts 100000 units above the point, so it finds the ground below at any height.
		// If nothing is hit, the reticle stays where it was.
		rayStart.y = mImpactPoint.y + 100000.0f;
		rayStart.z = mImpactPoint.z;

		RaycastHit rayhit;
		if( Physics.Raycast(rayStart, Vector3.down, out rayhit, float.PositiveInfinity, mRaycastMask ) )
		{	
			mReticlePos = rayhit.point;
			
			if(mForceSet)
			{
				mForceSet = false;
				transform.position = mReticlePos;
				transform.rotation = Quaternion.FromToRotation(Vector3.up, rayhit.normal);
				// Lifted 0.6 along its own up, which is the surface normal, so it sits above the
				// ground.
				transform.Translate(0.0f, 0.6f, 0.0f, Space.Self);
			}
			else
			{
				transform.position = Vector3.Slerp(transform.position, mReticlePos, mSpeed*EvTime.deltaGameTime);
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.FromToRotation(Vector3.up, rayhit.normal), mSpeed*EvTime.deltaGameTime);
				// Each eased frame starts from the already lifted position. With zero delta
				// nothing eases, so lifting again would make it climb 0.6 every paused frame.
				if(EvTime.deltaGameTime > 0)
                    transform.Translate(0.0f, 0.6f, 0.0f, Space.Self);
			}		
		}
	}	
}
