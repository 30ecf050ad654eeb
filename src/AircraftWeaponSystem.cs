/*
 * Holds the aircraft's weapon packages and the index of the active one, and each frame turns the
 * input state into weapon actions. A cycle request releases the current package and moves to the
 * next. A change in the fire request sends one press or release to the active package plus the
 * matching event. The active package's weapons are then fed the rigidbody velocity, the flight
 * model's impact point and its altitude above ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class AircraftWeaponSystem : MonoBehaviour
{
	[Header( "References" )]
	public AircraftState mInputState;
	public Rigidbody mRb;
	public MFGFlightModel mFlightModel;

	public delegate void FireEvent ();

	public FireEvent mFirePressed;
	public FireEvent mFireReleased;

	private List<WeaponPackage>	mWeaponPackages = new List<WeaponPackage>();
	/// <summary>
	/// Index into mWeaponPackages of the active package; CycleWeapon keeps it below Count and
	/// DeleteAllWeapons resets it.
	/// </summary>
	private int 				mCurWeaponIndex = 0;
	/// <summary>
	/// True while fire is treated as held, so press and release are each sent once per transition
	/// rather than every frame.
	/// </summary>
	private bool 				mFireDown = false;
	private Classify			mClassify;

	private void OnDisable ()
	{
		FireAllWeaponsReleased();
	}

	public void DeleteAllWeapons ()
	{
		foreach( WeaponPackage p in mWeaponPackages )
			Destroy( p.gameObject );
		mWeaponPackages.Clear();
		mCurWeaponIndex = 0;
	}

	public void AddWeaponPackage ( WeaponPackage p )
	{
		// Clearing the held flag means a fire request still set on the next Update sends a fresh
		// press to the active package.
		mFireDown = false;
		mWeaponPackages.Add( p );
	}

	public int GetNumWeaponPackages ()
	{ return mWeaponPackages.Count; }

	public WeaponPackage GetWeaponPackage ( int id )
	{ return mWeaponPackages[id]; }

	private void Update ()
	{
		// Swapping runs before firing: a cycle request releases the old package and clears
		// mFireDown, so if fire is still held the new package gets its press in the same frame.
		HandleSwapping();
		HandleFiring();
		UpdateWeaponVelocity();
		UpdateWeaponAgl();
	}

	private void UpdateWeaponVelocity ()
	{
		WeaponPackage p = GetActiveWeaponPackage();
		if( p == null ) return;
		foreach( AircraftWeaponBase w in p.mWeapons )
		{
			w.SetVelocity( mRb.velocity );
			w.SetTargetPos( mFlightModel.GetCalculatedImpactPoint() );
		}
	}

	private void UpdateWeaponAgl ()
	{
		WeaponPackage p = GetActiveWeaponPackage();
		if( p == null ) return;
		foreach( AircraftWeaponBase w in p.mWeapons )
		{
			if( mFlightModel != null )
			w.SetAgl( mFlightModel.testAltitudeAGL );
		}
	}

	private void HandleSwapping ()
	{
		if( mInputState.cycleWeaponRequest )
		{
			mFireDown = false;
			FireAllWeaponsReleased();
			CycleWeapon();
			// The request is consumed here, so one request advances exactly one package.
			mInputState.cycleWeaponRequest = false;
		}
	}

	private void HandleFiring ()
	{
		///////////////////////////
		// BUTTON PRESSED
		///////////////////////////
		if( mInputState.primaryFireRequest && !mFireDown )
		{
			mFireDown = true;
			FireAllWeaponsPressed();
			if( mFirePressed != null )
				mFirePressed();
		}
		///////////////////////////
		// BUTTON RELEASED
		///////////////////////////
		else if( !mInputState.primaryFireRequest && mFireDown )
		{
			mFireDown = false;
			FireAllWeaponsReleased();
			if( mFireReleased != null )
				mFireReleased();
		}
	}

	public AircraftWeaponBase GetActiveWeapon ()
	{
		// Returns null when there are no packages, so callers must check.
		if( mWeaponPackages.Count <= 0 )
			return null;
		return mWeaponPackages[mCurWeaponIndex].GetActiveWeapon();
	}

	public WeaponPackage GetActiveWeaponPackage ()
	{
		if( mWeaponPackages.Count <= 0 )
			return null;
		return mWeaponPackages[mCurWeaponIndex];
	}
	///////////////////////////////////
	// swapping weapons
	///////////////////////////////////
	public void SetWeapon ( PurchasablesInfo.CATEGORIES weaponType )
	{
		// The first package whose category matches wins; with no match the active index stays as
		// it was.
		for( int i = 0; i < mWeaponPackages.Count; i++ )
		{
			if( mWeaponPackages[i].GetCategory() == weaponType )
			{
				mCurWeaponIndex = i;
				break;
			}
		}
	}

	public void CreateDrops ( Transform parent, int quantity )
	{
		GameObject rigPrefab = Resources.Load( "DropLoadout" ) as GameObject;
		GameObject rigInstance = GameObject.Instantiate( rigPrefab );
		// Passing false for worldPositionStays keeps the prefab's local offsets relative to the
		// parent.
		rigInstance.transform.SetParent( parent, false );

		WeaponPackage package = rigInstance.GetComponent<WeaponPackage>();
		package.GatherWeapons();
		foreach( AircraftWeaponBase w in package.mWeapons )
			w.mClipSize = quantity;
		AddWeaponPackage( package );
	}

	public void CreateCameraRig ( Transform parent )
	{
		GameObject rigPrefab = Resources.Load( "CameraLoadout" ) as GameObject;
		GameObject rigInstance = GameObject.Instantiate( rigPrefab );
		rigInstance.transform.SetParent( parent, false );
		WeaponPackage package = rigInstance.GetComponent<WeaponPackage>();
		package.GatherWeapons();
		foreach( AircraftWeaponBase w in package.mWeapons )
			w.mClipSize = -1;
		AddWeaponPackage( package );
	}

	public void CycleWeapon ()
	{
		mCurWeaponIndex++;
		// Wraps to the first package: with three packages index 2 goes to 3 and back to 0, and
		// with none it also ends at 0.
		if( mCurWeaponIndex >= mWeaponPackages.Count )
			mCurWeaponIndex = 0;
	}

	private void FireAllWeaponsPressed ()
	{
		// This bound check also covers an empty list.
		if( mCurWeaponIndex >= mWeaponPackages.Count )
			return;
		WeaponPackage package = mWeaponPackages[mCurWeaponIndex];
		package.FireWeaponsPressed();
	}

	private void FireAllWeaponsReleased ()
	{
		if( mCurWeaponIndex >= mWeaponPackages.Count )
			return;
		WeaponPackage package = mWeaponPackages[mCurWeaponIndex];
		package.FireWeaponsReleased();
	}

	public void SetClasify ( Classify c )
	{
		mClassify = c;

		// Only packages already present receive the classification; AddWeaponPackage does not
		// apply the stored mClassify.
		for( int i = 0; i < mWeaponPackages.Count; i++ )
			mWeaponPackages[i].SetClassify( mClassify );
	}
}
