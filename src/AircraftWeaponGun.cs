/*
 * A gun that fires unlimited bullets with a short muzzle flash and can aim at a given target.
 */
using UnityEngine;

public class AircraftWeaponGun : AircraftWeaponBase
{
	[Header("Gun")]
    public ProjectileBase 	mBulletPrefab;
	public GameObject 		mMuzzleFlash;

	int mFlash;

	DamageTaker 		mAimTarget;

	public void FireTowards( DamageTaker target )
	{
		// The target stays set until replaced, so every later shot aims at it.
		mAimTarget = target;
	}	

	protected override void Start()
	{
		mMuzzleFlash.SetActive( false );
		base.Start();
		// CanFire blocks only at exactly zero ammo, and counting down from -1 never reaches zero,
		// so the gun never runs dry or reloads.
		mAmmoCount = -1;		// Unlimited on the gun
	}

	public override void Update()
	{
		base.Update(); 

		if ( mFlash > 0 ) {
			mFlash--;
			if ( mFlash <= 0 ) {
				mMuzzleFlash.SetActive( false );
			}
		}
	}

    public override void FireProjectile()
	{
		base.FireProjectile();

		ProjectileBullet bullet = ProjectileBullet.Spawn( mBulletPrefab );
		bullet.SetClassify( mClassify );
        bullet.Setup( transform, mVelocity );

		if ( mAimTarget != null )
		{
			// Runs after Setup, so it replaces the bullet's default muzzle direction with one
			// pointing at the target.
			bullet.SetupTowards( mAimTarget.transform, mVelocity );
		}
	
		bullet.Fire();

		// This counts frames. It is set during base.Update and drops to 2 in the same frame, then
		// 1, then 0, so the flash shows for two frames.
		mFlash = 3;
		if ( mMuzzleFlash )
		{
			mMuzzleFlash.SetActive(true);
		}

	}	
}
