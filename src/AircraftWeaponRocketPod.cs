/*
 * Launches a rocket from the pod's position and direction once the base class has spent ammo for
 * the shot.
 */
using UnityEngine;
using eV;

public class AircraftWeaponRocketPod : AircraftWeaponBase
{
	[Header("RocketPod")]
    public ProjectileBase 	mProjectilePrefab;

    public override void FireProjectile()
	{
		base.FireProjectile();

		ProjectileBase projectile = Instantiate( mProjectilePrefab, transform.position, transform.rotation, WorldManager.Instance.DynamicObjectRoot );
		
		projectile.Fire( gameObject, mVelocity );

		DamageDoer damageDoer = projectile.GetComponent<DamageDoer>();
		if ( damageDoer != null )
		{
			// The classification is applied after Fire, on the rocket that was just launched.
			damageDoer.mClassify = mClassify;
		}
	}
}
