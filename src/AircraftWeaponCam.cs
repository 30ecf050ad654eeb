using UnityEngine;

public class AircraftWeaponCam : AircraftWeaponBase
{
	// Overrides to ignore aircraft clear to descent test
	public override bool CanFire()
	{
		return true;
	}

	// All this needs to do is play a camera clicky sound..
	//
	public override void FireProjectile()
	{
		// Has its own timer check instead of the base one, and spends no ammo and adds no heat.
		if (mFireTimer == 0) {
			// Reset fire timer
			mFireTimer = mFirePeriod;

			mAmmoUsed++;

			PlayWeaponSound();

			MsgPlayerPhotograph.Send();
		}
	}
}
