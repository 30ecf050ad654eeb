/*
 * Runs an anti-aircraft strike mission in which a coroutine waits for two GROUP1 guns to be
 * destroyed before opening the final checkpoint. HandleTargetDestroyed counts GROUP1 and GROUP2
 * kills separately, sets the completion flags, turns off flak zones and awards the optional stars.
 * StartRestart turns both flak zones back on and hides the waypoints and the checkpoint, so each
 * run starts from the same state.
 */
using System.Collections;
using UnityEngine;
using SpriteGlow;
using DG.Tweening;
using UnityEngine.UI;

public class Mission0401 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject mWaypointGroupA;
	public GameObject mFlakZoneA;
	public GameObject mFlakZoneB;
	public GameObject mCheckpointFinal;

	public GameObject mPrimaryTargetA;
	public GameObject mPrimaryTargetB;
	public GameObject mSecondaryTargetA;
	public GameObject mSecondaryTargetB;
	
	const Classify.C mPrimaryAAA = Classify.C.GROUP1;
	const Classify.C mSecondaryAAA = Classify.C.GROUP2;

	// Mission Vars
	bool mPrimaryTargetsDestroyed;
	bool mSecondaryTargetsDestroyed;
	bool mAllGunsDestroyed;
	bool mFinalCheckpointHit;
	int mNumPrimaryAAAHit;
	int mNumSecondaryAAAHit;
	
	public override void StartRestart ()
	{
		base.StartRestart ();
		
		mFinalCheckpointHit = false;
		mPrimaryTargetsDestroyed = false;
		mSecondaryTargetsDestroyed = false;
		mAllGunsDestroyed = false;
		
		EnableObject( mFlakZoneA );
		EnableObject( mFlakZoneB );
		DisableObject( mWaypointGroupA );
		DisableObject (	mCheckpointFinal );

		mNumPrimaryAAAHit = 0;
		mNumSecondaryAAAHit = 0;
	}
	
	public override IEnumerator MainScript ()
	{
		while( MissionReady == false )
		{
			yield return null;
		}

		ActivateCamera("CamPreMission");

		TargetIndicatorOn( mPrimaryTargetA );

		yield return WaitForTapOrTime(10.0f);
		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");

		SetMissionPhase( PHASE.RUNNING );
		EnablePlayerInput( true );
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		TargetIndicatorAuto( mPrimaryTargetA );
		EnableObject( mWaypointGroupA );

		MissionMessage( "A storm is rolling in, so visibility is minimal.");
		yield return new WaitForSeconds(6.0f);
		MissionMessage( "Follow the waypoints to the enemy location.");
		// Unlike the first briefing pause, this one can be skipped with a tap.
		yield return WaitForTapOrTime(6.0f);
		MissionMessage( "Destroy the two AAA sites guarding Nusam Island.");

		while( GetAgl() < 45 )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		FlashMessage( "Airborne!" );

		// Pointers to both primary guns appear 40 seconds after takeoff is announced.
		yield return new WaitForSeconds(40.0f);
		DirectionPointerAdd( mPrimaryTargetA, CLR_PRIMARY );
		DirectionPointerAdd( mPrimaryTargetB, CLR_PRIMARY );

		while( mPrimaryTargetsDestroyed == false )
		{
			yield return null;
		}

		MissionMessage( "Take out AAA protecting Madua Island or fly to the final checkpoint." );
		TargetIndicatorOn( mSecondaryTargetA );
		TargetIndicatorOn( mSecondaryTargetB );

		// Flak zone A goes off once the primary guns are down; zone B stays on until both
		// secondary guns fall.
		DisableObject( mFlakZoneA );
		EnableObject( mCheckpointFinal  );
		DirectionPointerSet( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );

		GotStar1();


		while( mFinalCheckpointHit == false )
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests( false );

		SetTimeMultiplier(1);
		yield return new WaitForSeconds(1.0f);

		DisableObject( mCheckpointFinal );

		StartScript(StandardEndOfMissionSequence());
	}
		
	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{
		if( target.Is( Classify.C.GROUP1 ) )
		{
			++mNumPrimaryAAAHit;
			// The first primary kill removes the waypoints, and the second sets the flag that
			// MainScript is polling.
			switch( mNumPrimaryAAAHit )
			{
			case 1:
				FlashMessage( "AAA Gun\n1 of 2 Destroyed" );
				DisableObject( mWaypointGroupA );
				break;
			case 2:
				FlashMessage( "AAA Gun\n2 of 2 Destroyed" );
				mPrimaryTargetsDestroyed = true;
				break;
			}
		}

		if( target.Is( Classify.C.GROUP2 ) )
		{
			++mNumSecondaryAAAHit;
			switch( mNumSecondaryAAAHit )
			{
			// The first secondary gun gives star 2; the second gives star 3 and turns off flak
			// zone B.
			case 1: FlashMessage( "AAA Gun\n1 of 2 Destroyed" );
				GotStar2();
				break;
			case 2:
				FlashMessage( "AAA Gun\n2 of 2 Destroyed" );
				DisableObject( mFlakZoneB );
				mSecondaryTargetsDestroyed = true;
				GotStar3();
				break;
			}
		}

		// Checked after every kill, so it fires whichever group is finished last. The flag limits
		// it to once, and star 4 also needs HELLCAT_PREMIUM.
		if( mPrimaryTargetsDestroyed && mSecondaryTargetsDestroyed && !mAllGunsDestroyed )
		{
			mAllGunsDestroyed = true;
			MissionMessage( "Excellent. Head to the final checkpoint." );
			if( PlayerAircraftType() == PurchasablesInfo.ITEMS.HELLCAT_PREMIUM )
			{
				GotStar4();
			}
		}
	}
	
	public override void HandlePlayerHitCheckpoint( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient )
	{
		if( checkpoint == mCheckpointFinal )
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit = true;
		}
	}
}
