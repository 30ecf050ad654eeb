/*
 * While fire is held, aims every AircraftWeaponGun in the scene at one target. Pressing fire picks
 * a target at once, and Update repeats the pick every mCheckTime seconds until fire is released.
 * FindClosestToCenter finds candidates by walking the DamageTaker linked list from Head.
 */
using UnityEngine;

public class GunAutoAim : MonoBehaviour {

	public float mMinDotThreshold = 0.99f;
	public float mMinDist = 10f;
	public float mMaxDist = 1750f;
	public float mCheckTime = 1f;
	private float mCheckTimer = 0f;
	private bool mIsFirePressed = false;
	private DamageTaker mClosest = null;
	private AircraftWeaponGun[] mGuns = null;

	void Start()
	{
		// Guns are gathered from the whole scene, not just this aircraft, and only once, at Start.
		mGuns = FindObjectsOfType<AircraftWeaponGun>();
		AircraftWeaponSystem ws = this.GetComponent<AircraftWeaponSystem>();
		if( ws != null )
		{
			ws.mFirePressed += OnFirePressed;
			ws.mFireReleased += OnFireReleased;
		}
	}

	void OnDestroy()
	{
		AircraftWeaponSystem ws = this.GetComponent<AircraftWeaponSystem>();
		if( ws != null )
		{
			ws.mFirePressed -= OnFirePressed;
			ws.mFireReleased -= OnFireReleased;
		}
	}

	void OnFirePressed()
	{
		mIsFirePressed = true;
		RefreshNearestTarget();
	}

	void OnFireReleased()
	{
		mIsFirePressed = false;
	}

	void Update()
	{
		if( mIsFirePressed )
		{
			if( ( mCheckTimer -= Time.deltaTime ) <= 0 )
			{
				RefreshNearestTarget();
			}
		}
	}

	private void RefreshNearestTarget()
	{
		mClosest = FindClosestToCenter();
		mCheckTimer = mCheckTime;

		for( int i=0; i<mGuns.Length; i++ )
		{
			// When nothing qualifies, each gun is handed a null target.
			mGuns[i].FireTowards( mClosest );
		}
	}

	/// <summary>
	/// Returns the target whose direction lines up best with forward. It must have a dot of at
	/// least mMinDotThreshold and a distance between mMinDist and mMaxDist, otherwise the result is
	/// null. Distances are compared squared, so the 1750 limit becomes 3062500.
	/// </summary>
	public DamageTaker FindClosestToCenter()
	{
		DamageTaker best = null;
		DamageTaker cur = DamageTaker.Head;
		float bestDot = 0;

		while( cur != null )
		{
			Vector3 dirToTarget = cur.transform.position - this.transform.position;
			dirToTarget.Normalize();
			float dot = Vector3.Dot( dirToTarget, this.transform.forward );

			// Already found something better, skip this
			if( dot < bestDot )
			{
				cur = cur.Next;
				continue;
			}

			// Outside the angle, skip it
			if( dot < mMinDotThreshold )
			{
				cur = cur.Next;
				continue;
			}
			
			float dist = Vector3.SqrMagnitude( cur.transform.position - this.transform.position );

			// Too close
			if( dist < mMinDist * mMinDist )
			{
				cur = cur.Next;
				continue;
			}

			// Too far
			if( dist > mMaxDist * mMaxDist )
			{
				cur = cur.Next;
				continue;
			}

			best = cur;
			bestDot = dot;
			cur = cur.Next;
		}

		return best;
	}
}
