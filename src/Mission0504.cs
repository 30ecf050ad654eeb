/*
 * Runs a strike mission. MainScript waits for three freighters to be destroyed, then awards star
 * 1. It opens the final checkpoint, shows a message chosen from what else is already destroyed,
 * and waits for the checkpoint hit. HandleTargetDestroyed sorts each destroyed object by
 * classification group into freighters, supply depots and gun emplacements. It counts each group
 * and sets the completion flags MainScript reads. Depots give star 2, guns give star 3, and star 4
 * depends on the aircraft type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission0504 : MissionBase {

	[Header("Mission Objects")]
	public GameObject mCheckpointFinal;
	public GameObject mPrimaryTargetA;
	public GameObject mPrimaryTargetB;
	public GameObject mPrimaryTargetC;
	public GameObject mSecondaryTargetA;
	public GameObject mSecondaryTargetB;
	public GameObject mSecondaryTargetC;
	public GameObject mGunEmplacementA;
	public GameObject mGunEmplacementB;
	public AircraftStartPoint mPBYStartPoint;

	/// <summary>
	/// HandleTargetDestroyed tells targets apart by these groups, not by the object fields above.
	/// </summary>
	const Classify.C mEnemyShip = Classify.C.GROUP1;
	const Classify.C mEnemyBuilding = Classify.C.GROUP2;
	const Classify.C mEnemyGun = Classify.C.GROUP3;

	bool mPrimaryTargetsDestroyed = false;
	bool mGunEmplacementsDestroyed = false;
	bool mBuildingsDestroyed = false;
	bool mFinalCheckpointHit = false;
	/// <summary>
	/// Each counter starts at 0. Its switch reacts only to counts 1 through 3, or 1 and 2 for guns.
	/// Higher counts do nothing.
	/// </summary>
	int mPrimaryTargetsHit = 0;
	int mSecondaryTargetsHit = 0;
	int mGunsDestroyed = 0;

	public override void StartRestart() {
		base.StartRestart ();
		mGunEmplacementsDestroyed = false;
		mBuildingsDestroyed = false;
		mFinalCheckpointHit = false;
		mPrimaryTargetsDestroyed = false;
		DisableObject ( mCheckpointFinal );
		mPrimaryTargetsHit = 0;
		mSecondaryTargetsHit = 0;
		mGunsDestroyed = 0;
	}


	//------------------------ main script
  	public override IEnumerator MainScript(){
    	while( !MissionReady ){ yield return null; }

		// help screen
		ActivateCamera ( "CamPreMission" );
		TargetIndicatorOn ( mPrimaryTargetA );
		TargetIndicatorOn ( mPrimaryTargetB );
		TargetIndicatorOn ( mPrimaryTargetC );
		yield return WaitForTapOrTime ( 10f );
    	// Catalina aircraft are moved to their own start point after the pre-mission screen and
    	// before physics is enabled.
    	if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM || PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA )
      	{ PositionPlayer( mPBYStartPoint ); }

		// start the mission
		ActivateMenuGameRunning ();
		ShowGameplayHud ( true );
		ActivateCamera ( "CamPlayer" );
		SetMissionPhase ( PHASE.RUNNING );
		EnablePlayerInput ( true );
		EnableAircraftPhysics ();

		// start mission and instructions
		MissionMessage ( "The enemy is on the move." );
		yield return new WaitForSeconds ( 6 );
		MissionMessage ( "Destroy the enemy freighters." );
		DirectionPointerSet ( mPrimaryTargetA, CLR_PRIMARY );
		DirectionPointerSet ( mPrimaryTargetB, CLR_PRIMARY );
		DirectionPointerSet ( mPrimaryTargetC, CLR_PRIMARY );

		// monitor AGL and Airborne notification
        while ( GetAgl() < 45 ) { yield return null; }
        yield return new WaitForSeconds ( 2 );
        FlashMessage ( "Airborne!" );
        
		// Gun them
        while ( ! mPrimaryTargetsDestroyed ) { yield return null; }
		TargetIndicatorOn ( mSecondaryTargetA );
		TargetIndicatorOn ( mSecondaryTargetB );
		TargetIndicatorOn ( mSecondaryTargetC );
		TargetIndicatorOn ( mGunEmplacementA );
		EnableObject ( mCheckpointFinal );
		DirectionPointerSet ( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );
		GotStar1();
		yield return new WaitForSeconds ( STAR_AWARD_DELAY );
		// The message is chosen from the flags at this moment. The three branches cover nothing
		// done, guns only, and both. With depots done but guns not, none of them runs.
		if ( ! mGunEmplacementsDestroyed && ! mBuildingsDestroyed ) {
    		MissionMessage ( "There are several gun emplacements protecting a nearby supply depot." );
			yield return new WaitForSeconds ( 6 );
			MissionMessage( "Destroy the secondary targets or head to the final checkpoint." );
		} 
		if ( mGunEmplacementsDestroyed && ! mBuildingsDestroyed ) {
			MissionMessage( "There are multiple supply depots nearby that can be destroyed." );
			yield return new WaitForSeconds ( 6 );
			MissionMessage( "Destroy the secondary targets or head to the final checkpoint." );
		}
		if ( mGunEmplacementsDestroyed && mBuildingsDestroyed ) {
			MissionMessage( "Excellent. Head to the final checkpoint.");
		}
		
		// final checkpoint
		while ( ! mFinalCheckpointHit ) { yield return null; }

		// and we're done
		DirectionPointerClear();
		EnablePlayAreaTests ( false );
		SetTimeMultiplier ( 1 );
		yield return new WaitForSeconds ( 1f );
		DisableObject ( mCheckpointFinal );
    	// Star 4 needs CATALINA_PREMIUM. No award delay follows before the end sequence starts.
    	if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM )
			{ GotStar4(); }
    	StartScript ( StandardEndOfMissionSequence() );
  }

	// ----------------------- handlers

	public override void HandleTargetDestroyed ( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType ) {

		// primary target freighters
		if ( target.Is(mEnemyShip)) {
			mPrimaryTargetsHit ++;
			switch ( mPrimaryTargetsHit ) {
				case 1: { FlashMessage ( "Freighter\n1 of 3 Destroyed" ); break ; }
				case 2: { FlashMessage ( "Freighter\n2 of 3 Destroyed" ); break ; }
				// The third freighter sets the flag that releases MainScript's first wait.
				case 3: { FlashMessage ( "Freighter\n3 of 3 Destroyed" ); mPrimaryTargetsDestroyed = true; break ; }
			}
		}

		// secondary target buildings
		if ( target.Is(mEnemyBuilding )) {
			mSecondaryTargetsHit ++;
			switch ( mSecondaryTargetsHit ) {
				case 1: { FlashMessage ( "Supply Depot\n1 of 3 Destroyed" ); break ; }
				case 2: { FlashMessage ( "Supply Depot\n2 of 3 Destroyed" ); break ; }
				// The third depot awards star 2 and sets the flag that the message checks use.
				case 3: { GotStar2(); FlashMessage ( "Supply Depot\n3 of 3 Destroyed" ); mBuildingsDestroyed = true; break ; }
			}
		}

		// target gun emplacements
		if ( target.Is(mEnemyGun)) {
			mGunsDestroyed ++;
			switch ( mGunsDestroyed ) {
				case 1: { FlashMessage ( "Gun Emplacement\n1 of 2 Destroyed" ); break ; }
				// The second gun awards star 3 and sets mGunEmplacementsDestroyed.
				case 2: { GotStar3(); FlashMessage ( "Gun Emplacement\n2 of 2 Destroyed" ); mGunEmplacementsDestroyed = true; break ; }
			}
		}

		// Once both flags are true, this runs on every later destroyed target, so each further
		// kill repeats the message.
		if ( mBuildingsDestroyed && mGunEmplacementsDestroyed ) {
			MissionMessage( "Excellent work! Head to the final checkpoint." );
		}

	}
	
	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient ) {
		// Only the final checkpoint matters here. Its flag releases MainScript's last wait.
		if ( checkpoint == mCheckpointFinal ) {
			FlashMessage ( "Final Checkpoint!" );
			mFinalCheckpointHit = true;
		}
	}

  }
