/*
 * Spawns one aircraft at a start point, ready to fly. It applies the start snapshot before physics
 * and input are turned on, so the aircraft begins from the stored pose. Then it loads a gun
 * loadout from Resources, attaches it and registers it with the aircraft's weapon system.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class AircraftSpawner : MonoBehaviour
{
	public AircraftBase			mAircraftPrefab;
	public AircraftStartPoint	mStartPoint;

 	public void SpawnAircraft()
	{
		AircraftBase aircraft;

		aircraft = Instantiate( mAircraftPrefab );
		aircraft.SetStateSnapshot( mStartPoint.mState, mStartPoint.mOnGround, mStartPoint.mUseAircraftCruiseSpeed ); 
		aircraft.EnablePhysics();
		aircraft.EnableInput( true );

		aircraft.EngineOn( true, false );

		GameObject weaponPkgTemp = Resources.Load("Aircraft/T-6Texan/GunLoadout2") as GameObject;
		GameObject gun = GameObject.Instantiate( weaponPkgTemp );

		// Passing false keeps the loadout's own local offset, so it sits relative to the aircraft
		// rather than at its world-space spawn position.
		gun.transform.SetParent( aircraft.transform, false );

		WeaponPackage weaponPkg = gun.GetComponent<WeaponPackage>();

		AircraftWeaponSystem aircraftWeaponSystem = aircraft.GetComponent<AircraftWeaponSystem>();
		
		aircraftWeaponSystem.AddWeaponPackage( weaponPkg );

	}
}
