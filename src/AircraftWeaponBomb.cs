/*
 * Keeps one bomb attached to the aircraft as a child object. Firing releases it, and Update spawns
 * a replacement once the base class allows firing again.
 */
using UnityEngine;

public class AircraftWeaponBomb : AircraftWeaponBase
{
	[Header("Bomb")]
    public ProjectileBase 	mPrefab;
    ProjectileBase 			mBomb;

	protected override void Start()
	{
		base.Start();

		SpawnBomb();
	}

    public override void FireProjectile()
	{
		// With no bomb attached, firing is ignored before the base class can use up ammo or start
		// the fire timer.
		if ( mBomb == null )
		{
			return;
		}

		base.FireProjectile();

        // Remove the bomb from the aircraft
        mBomb.transform.parent = null;
		
		mBomb.Fire( gameObject, mVelocity, mTargetPos );
		mBomb = null;
	}

	
	public override void Update()
	{
		base.Update(); 

		// Need a bomb!
		if ( mBomb == null && CanFire() && ( mPrefab != null ) ) {
			SpawnBomb();
		}
	}

	void SpawnBomb()
	{
		mBomb = Instantiate( mPrefab, transform.position, transform.rotation, transform );

		DamageDoer damageDoer = mBomb.GetComponent<DamageDoer>();
		if ( damageDoer != null )
		{
			// The classification is copied once, at spawn time, so a later SetClassify only
			// affects the next bomb.
			damageDoer.mClassify = mClassify;
		}

		mBomb.Owner = mOwner;
	}
}
