/*
 * Removes a target object when its TargetBase reports destruction, when its lifetime runs out, or
 * when it enters or leaves a trigger, optionally filtered by tag; every path ends in Destroy,
 * which deletes the whole GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(TargetBase))]
public class AirTargetSimple : MonoBehaviour
{
	public enum FLIGHT_MODE
	{
		STRAIGHT,
		WAYPOINTS
	}

	public FLIGHT_MODE	mFlightMode;

	[Header( "Lifetime Management" )]
	public bool			mDestroyOnTriggerEnter = false;
	public bool			mDestroyOnTriggerExit = false;
	public string		mTriggerTag;

	public bool			mDestroyAfterTime = false;
	public float		mLifetime;

	private float		mTimeRemaining;

	private TargetBase	mTargetBase;

	private void Awake ()
	{
		mTargetBase = GetComponent<TargetBase>();
		// Subscribing here means the TargetBase's destroyed event deletes this object too.
		mTargetBase.mOnDestroyed += Destroy;
	}

	private void Start ()
	{
		if( mDestroyAfterTime )
			mTimeRemaining = mLifetime;
	}

	private void Update ()
	{
		if( mDestroyAfterTime )
		{
			mTimeRemaining -= EvTime.deltaGameTime;
			// With an mLifetime of 0 or less the object is removed on its first Update.
			if( mTimeRemaining <= 0f )
				Destroy();
		}
	}

	public void Destroy ()
	{
		GameObject.Destroy( gameObject );
	}

	private void OnTriggerExit ( Collider other )
	{
		if( !mDestroyOnTriggerExit )
			return;
		// An empty tag means any collider triggers removal.
		if( string.IsNullOrEmpty( mTriggerTag ) )
			Destroy();
		else if( other.tag == mTriggerTag )
			Destroy();
	}
	
	private void OnTriggerEnter ( Collider other )
	{
		if( !mDestroyOnTriggerEnter )
			return;
		if( string.IsNullOrEmpty( mTriggerTag ) )
			Destroy();
		else if( other.tag == mTriggerTag )
			Destroy();
	}
}
