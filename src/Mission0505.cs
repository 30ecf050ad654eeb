/*
 * Runs a two-stage bomber mission. MainScript waits until five parked bombers are destroyed. It
 * then enables the airborne bomber group, awards star 1 and opens the final checkpoint, whose hit
 * ends the mission. HandleTargetDestroyed counts kills per classification group: parked bombers,
 * airborne bombers and AAA guns. It sets the flag MainScript polls after the fifth parked bomber.
 * The waypoint group is switched off either by the first parked kill or by entering the target
 * zone. Stars 2 and 3 come from the AAA and airborne counts, and star 4 from the aircraft type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission0505 : MissionBase {

	[Header("Mission Objects")]
	public GameObject mCheckpointFinal;
	public GameObject mWaypointGroup;

	[Header("Ground Targets")]
	public GameObject mEnemyTargetArea;
	public GameObject mEnemyTargetZone;
	public GameObject mParkedBomberTargetA;
	public GameObject mParkedBomberTargetB;
	public GameObject mParkedBomberTargetC;
	public GameObject mParkedBomberTargetD;
	public GameObject mParkedBomberTargetE;

	[Header("Air Targets")]
	public GameObject mAerialBomberGroup;
	public GameObject mSetIndicatorTarget;
	public GameObject mAerialBomberTargetA;
	public GameObject mAerialBomberTargetB;
	public GameObject mAerialBomberTargetC;
	public GameObject mAerialBomberTargetD;
	public GameObject mAerialBomberTargetE;
	public GameObject mAerialBomberTargetF;

	/// <summary>
	/// HandleTargetDestroyed tells targets apart by these groups, not by the object fields above.
	/// </summary>
	const Classify.C mParkedBomber = Classify.C.GROUP1;
	const Classify.C mAerialBomber = Classify.C.GROUP2;
	const Classify.C mAAAGuns = Classify.C.GROUP3;

	bool mAllParkedBombersDestroyed = false;
	bool mFinalCheckpointHit = false;
	int mParkedBombersHit = 0;
	int mAerialBombersHit = 0;
	int mAAAGunsHit = 0;

	public override void StartRestart() {
		base.StartRestart ();
		mFinalCheckpointHit = false;
		mAllParkedBombersDestroyed = false;
		EnableObject ( mWaypointGroup );
		DisableObject ( mAerialBomberGroup );
		DisableObject ( mCheckpointFinal );
		// The target area stays off until MainScript enables it when the mission starts.
		DisableObject ( mEnemyTargetArea );
		mParkedBombersHit = 0;
		mAerialBombersHit = 0;
		mAAAGunsHit = 0;
	}


	//------------------------ main script
  	public override IEnumerator MainScript(){
    	while( !MissionReady ){ yield return null; }

		// help screen
		ActivateCamera ( "CamPreMission" );
		// Airborne bomber indicators stay off during the help screen and are turned on only after
		// the parked stage.
		TargetIndicatorOff ( mAerialBomberTargetA );
		TargetIndicatorOff ( mAerialBomberTargetB );
		TargetIndicatorOff ( mAerialBomberTargetC );
		TargetIndicatorOff ( mAerialBomberTargetD );
		TargetIndicatorOff ( mAerialBomberTargetE );
		TargetIndicatorOff ( mAerialBomberTargetF );
		TargetIndicatorOn ( mEnemyTargetArea );
		yield return WaitForTapOrTime ( 10f );

		// start the mission
		ActivateMenuGameRunning ();
		ShowGameplayHud ( true );
		ActivateCamera ( "CamPlayer" );
		SetMissionPhase ( PHASE.RUNNING );
		EnablePlayerInput ( true );
		EnableAircraftPhysics ();
		ShowClock ();
		StartStopwatch ();
		EnableObject ( mEnemyTargetArea );
		
		MissionMessage ( "Destroy enemy bombers on the ground before they take flight!" );
        // Waits until height above ground reaches 45 before the Airborne notice. Kills before that
        // still count.
        while ( GetAgl() < 45 ) { yield return null; }
        yield return new WaitForSeconds ( 1 );
        FlashMessage ( "Airborne!" );

		// destroy ground targets
		while ( ! mAllParkedBombersDestroyed ) { yield return null; }
		EnableObject ( mAerialBomberGroup );
		TargetIndicatorOff ( mEnemyTargetArea );
		TargetIndicatorOn ( mAerialBomberTargetA );
		TargetIndicatorOn ( mAerialBomberTargetB );
		TargetIndicatorOn ( mAerialBomberTargetC );
		TargetIndicatorOn ( mAerialBomberTargetD );
		TargetIndicatorOn ( mAerialBomberTargetE );
		TargetIndicatorOn ( mAerialBomberTargetF );
		// A single pointer to mSetIndicatorTarget is added for the airborne group. The sixth
		// airborne kill removes it.
		DirectionPointerAdd ( mSetIndicatorTarget, CLR_ENEMY );
		GotStar1();
		// With HELLCAT_PREMIUM, an extra delay and star 4 come before the usual delay, so the two
		// awards are spaced apart.
		if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.HELLCAT_PREMIUM ) { yield return new WaitForSeconds ( STAR_AWARD_DELAY ); GotStar4(); }
		yield return new WaitForSeconds ( STAR_AWARD_DELAY );

		// hunt for air targets
		MissionMessage ( "You have stopped the enemy from advancing!" );
		yield return new WaitForSeconds ( 6 );
		MissionMessage ( "Hunt down any remaining targets or meet up with the fleet." );
		EnableObject ( mCheckpointFinal );
		DirectionPointerAdd ( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );
		// The player can keep hunting targets while this waits. Only the checkpoint hit releases
		// it.
		while ( ! mFinalCheckpointHit ) { yield return null; }

		// and we're done
		DirectionPointerClear();
		EnablePlayAreaTests ( false );
		SetTimeMultiplier ( 1 );
		yield return new WaitForSeconds ( 1f );
		DisableObject ( mCheckpointFinal );
	    StartScript ( StandardEndOfMissionSequence() );
  }

	// ----------------------- handlers


	public override void HandleTargetDestroyed ( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType ) {

		// parked bombers
		if ( target.Is(mParkedBomber)) {
			mParkedBombersHit ++;
			switch ( mParkedBombersHit ) {
				// The first parked kill hides the waypoints, as entering mEnemyTargetZone also
				// does. Whichever comes first turns them off.
				case 1: { FlashMessage ( "G3M Bomber\n1 of 5 Destroyed" ); DisableObject ( mWaypointGroup ); break ; }
				case 2: { FlashMessage ( "G3M Bomber\n2 of 5 Destroyed" ); break ; }
				case 3: { FlashMessage ( "G3M Bomber\n3 of 5 Destroyed" ); break ; }
				case 4: { FlashMessage ( "G3M Bomber\n4 of 5 Destroyed" ); break ; }
				// The fifth kill hides the target area and sets the flag MainScript waits on.
				// Counts past 5 match no case.
				case 5: { DisableObject ( mEnemyTargetArea ); FlashMessage ( "G3M Bomber\n5 of 5 Destroyed" ); mAllParkedBombersDestroyed = true; break ; }
			}
		}

		// aerial bombers
		if ( target.Is(mAerialBomber)) {
			mAerialBombersHit ++;
			switch ( mAerialBombersHit ) {
				case 1: { FlashMessage ( "G3M Bomber\n1 of 6 Destroyed" ); break ; }
				case 2: { FlashMessage ( "G3M Bomber\n2 of 6 Destroyed" ); break ; }
				case 3: { FlashMessage ( "G3M Bomber\n3 of 6 Destroyed" ); break ; }
				case 4: { FlashMessage ( "G3M Bomber\n4 of 6 Destroyed" ); break ; }
				case 5: { FlashMessage ( "G3M Bomber\n5 of 6 Destroyed" ); break ; }
				// The sixth airborne kill removes the pointer added in MainScript, prompts for the
				// checkpoint and awards star 3. Later kills show nothing.
				case 6: { DirectionPointerRemove ( mSetIndicatorTarget ); FlashMessage ( "G3M Bomber\n6 of 6 Destroyed" ); MissionMessage ( "Excellent job! Fly to the final checkpoint." ); GotStar3(); break ; }
			}
		}

		// target AAA guns
		if ( target.Is(mAAAGuns)) {
			mAAAGunsHit ++;
			switch ( mAAAGunsHit ) {
				case 1: { FlashMessage ( "AAA Gun\n1 of 3 Destroyed" ); break ; }
				case 2: { FlashMessage ( "AAA Gun\n2 of 3 Destroyed" ); break ; }
				// Star 2 comes from the third AAA gun, independent of either bomber stage.
				case 3: { FlashMessage ( "AAA Gun\n3 of 3 Destroyed" ); GotStar2(); break ; }
			}
		}

	}
	
	public override void HandlePlayerEnterZone ( GameObject player, GameObject zone ) {
		base.HandlePlayerEnterZone ( player, zone );
		if ( zone == mEnemyTargetZone ) {
			DisableObject ( mWaypointGroup );
		}
	}
	
	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient ) {
		// Only the final checkpoint is handled. Its flag ends MainScript's last wait.
		if ( checkpoint == mCheckpointFinal ) {
			FlashMessage ( "Final Checkpoint!" );
			mFinalCheckpointHit = true;
		}
	}
}
