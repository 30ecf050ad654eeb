/*
 * Keeps one kinematic torpedo parented at the weapon's position and detaches it on fire with the
 * weapon's current velocity. It spawns the next one once none is held and the fire timer has run
 * out.
 */
using UnityEngine;

public class AircraftWeaponTorpedo : AircraftWeaponBase
{
	[Header( "Torpedo" )]
	public AircraftWeaponTorpedo			mPrefab;

	private AircraftWeaponTorpedo	mTorpedo;

	protected override void Start ()
	{
		base.Start();
		SpawnTorpedo();
	}

	public override void FireProjectile ()
	{
		base.FireProjectile();
		ReleaseTorpedo( mVelocity );
	}

	private void ReleaseTorpedo ( Vector3 velocity )
	{
		if( mTorpedo == null )
			return;

		mTorpedo.transform.parent = null;
		Rigidbody rb = mTorpedo.transform.GetComponent<Rigidbody>();
		if( rb != null )
		{
			rb.isKinematic = false;
			rb.velocity = velocity;
		}
		// Dropping the reference lets Update spawn a replacement.
		mTorpedo = null;
	}

	public override void Update ()
	{
		base.Update();
		if( mTorpedo == null && mFireTimer <= 0f && mPrefab != null )
			SpawnTorpedo();
	}

	private void SpawnTorpedo ()
	{
		mTorpedo = Instantiate( mPrefab, transform.position, transform.rotation, transform );
		mTorpedo.GetComponent<Rigidbody>().isKinematic = true;
		mTorpedo.Owner = mOwner;
	}
}
