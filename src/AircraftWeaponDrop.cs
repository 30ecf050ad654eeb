/*
 * Drops a supply crate and then lets the base class spend ammo.
 */
using UnityEngine;
using eV;

public class AircraftWeaponDrop : AircraftWeaponBase {

	public ProjectileSupplyDrop mPrefab;

	public override void FireProjectile() {
		// The crate is placed under the world's dynamic root, so it does not move with the
		// aircraft.
		Instantiate( mPrefab.gameObject , transform.position, transform.rotation, WorldManager.Instance.DynamicObjectRoot);
		base.FireProjectile();
	}
}
