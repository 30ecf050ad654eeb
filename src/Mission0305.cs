/*
 * Runs a dive-bombing training mission. A coroutine enables the waypoints, waits for the primary
 * target to be destroyed, then opens the final checkpoint and awards a star based on course time.
 * Entering a zone can trigger a one-shot help prompt, each shown for three seconds by its own
 * coroutine, or count a tower buzz. Destroyed GROUP1 targets are counted as bunkers. StartRestart
 * clears the flags and counters these handlers write, and MainScript reads them every frame.
 */
using System.Collections;
using UnityEngine;
using SpriteGlow;
using DG.Tweening;
using UnityEngine.UI;

public class Mission0305 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject mWaypointGroup;
	public GameObject mPrimaryTarget;
	public GameObject mWeaponSelectZone;
	public GameObject mReduceThrottleZone;
	public GameObject mBombHelpZone;
	public GameObject mCheckpointFinal;

	public GameObject mBuzzTowerTriggerA;
	public GameObject mBuzzTowerTriggerB;

	// Secondary Targets
	const Classify.C mBunkers = Classify.C.GROUP1;
		
	bool mPrimaryTargetDestroyed;
	/// <summary>
	/// These three flags make each help prompt fire only on the first entry into its zone.
	/// </summary>
	bool mReduceThrottleHelpShown;
	bool mWeaponSelectHelpShown;
	bool mBombHelpShown;
	bool mFinalCheckpointHit;

	int mTowerBuzzed;
	int mTargetsDestroyed;
	
	public override void StartRestart()
	{
		base.StartRestart();

		mPrimaryTargetDestroyed = false;
		mReduceThrottleHelpShown = false;
		mWeaponSelectHelpShown = false;
		mBombHelpShown = false;
		mFinalCheckpointHit = false;

		DisableObject( mWaypointGroup );
		DisableObject( mCheckpointFinal );

		mTowerBuzzed = 0;
		mTargetsDestroyed = 0;
	}

	public override IEnumerator MainScript()
	{
		while( MissionReady == false )
		{
			yield return null;
		}

		ActivateCamera( "CamPreMission" );

		// The primary target is marked during the pre-mission camera, then passed to
		// TargetIndicatorAuto once flight starts.
		TargetIndicatorOn( mPrimaryTarget );
		
		yield return WaitForTapOrTime(10.0f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);

		ActivateCamera( "CamPlayer" );
		SetMissionPhase( PHASE.RUNNING );

		EnablePlayerInput( true );
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		TargetIndicatorAuto( mPrimaryTarget );
		EnableObject( mWaypointGroup );

		MissionMessage( "Welcome to dive bomb training.");
		yield return new WaitForSeconds(6.0f);
		MissionMessage( "Follow the series of waypoints to reach an altitude of 4000 feet.");

		// HandleTargetDestroyed sets this flag on any destruction of mPrimaryTarget.
		while( mPrimaryTargetDestroyed == false )
		{
			yield return null;
		}

		GotStar1();

		DisableObject( mWaypointGroup );
		MissionMessage( "Fly to the final checkpoint." );

		EnableObject( mCheckpointFinal );
		DirectionPointerSet( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );

		MissionMessage( "Excellent! The primary target was destroyed." );
		yield return new WaitForSeconds(3.0f);
		MissionMessage( "Continue to complete secondary objectives or fly to the final checkpoint." );
		yield return new WaitForSeconds(3.0f);

		while( mFinalCheckpointHit == false )
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests( false );

		// StopTimer returns the course time. Star 2 needs at most 120, for example 118.5 earns it
		// and 121 does not.
		float courseTime = StopTimer();
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1.0f);
		DisableObject( mCheckpointFinal );

		if( courseTime <= 120.0f )
		{
			GotStar2();
		}


		StartScript( StandardEndOfMissionSequence() );
	}

	public override void HandleTargetDestroyed( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType )
	{
		if( target == mPrimaryTarget )
		{
			mPrimaryTargetDestroyed = true;
		}

		// This test runs for every destroyed target, whether or not it matched the primary check
		// above. The third GROUP1 kill gives star 4, and later kills show nothing.
		if( target.Is( Classify.C.GROUP1 ) )
		{
			++mTargetsDestroyed;
			switch( mTargetsDestroyed )
			{
			case 1: FlashMessage( "Abandoned Bunker\n1 of 3 Destroyed" ); break;
			case 2: FlashMessage( "Abandoned Bunker\n2 of 3 Destroyed" ); break;
			case 3:
				FlashMessage( "Abandoned Bunker\n3 of 3 Destroyed" );
				GotStar4();
				break;
			}
		}
	}

	public override void HandlePlayerEnterZone( GameObject player, GameObject zone )
	{
		base.HandlePlayerEnterZone( player, zone );

		if( zone == mBuzzTowerTriggerA )
		{
			BuzzedShip();
		}
		if( zone == mBuzzTowerTriggerB )
		{
			BuzzedShip();
		}

		// The flag is set before the coroutine starts, so entering the same zone again does
		// nothing.
		if( !mReduceThrottleHelpShown && zone == mReduceThrottleZone )
		{
			mReduceThrottleHelpShown = true;
			StartScript( DoReduceThrottleHelp() );
			MissionMessage( "Reduce the throttle to slow your descent." );
		}

		if( !mWeaponSelectHelpShown && zone == mWeaponSelectZone )
		{
			mWeaponSelectHelpShown = true;
			// The pointer to the primary target appears only when the weapon-select zone is first
			// entered.
			DirectionPointerSet( mPrimaryTarget, CLR_PRIMARY );
			StartScript( DoWeaponSelectHelp() );
			MissionMessage( "Select bombs to activate the bomb sight view." );
		}

		if( !mBombHelpShown && zone == mBombHelpZone )
		{
			mBombHelpShown = true;
			StartScript( DoBombHelp() );
			MissionMessage( "Maneuver to get the bomb sight on the target, then drop a bomb." );
		}
	}

	/// <summary>
	/// Counts buzzes across both tower triggers, and the second buzz gives star 3.
	/// </summary>
	void BuzzedShip()
	{
		++mTowerBuzzed;
		switch( mTowerBuzzed )
		{
		case 1: FlashMessage( "Observation Tower\n1 of 2 Buzzed" ); break;
		case 2:
			FlashMessage( "Observation Tower\n2 of 2 Buzzed" );
			GotStar3();
			break;
		}
	}

	/// <summary>
	/// Each help coroutine shows its prompt, waits 3 seconds, then hides it. StartScript runs it
	/// alongside MainScript.
	/// </summary>
	public IEnumerator DoReduceThrottleHelp()
	{
		ShowReduceThrottle50Help( true );
		yield return new WaitForSeconds( 3.0f );
		ShowReduceThrottle50Help( false );
	}
	public IEnumerator DoWeaponSelectHelp()
	{
		ShowWeaponSwitchHelp( true );
		yield return new WaitForSeconds( 3.0f );
		ShowWeaponSwitchHelp( false );
	}
	public IEnumerator DoBombHelp()
	{
		ShowDropBombHelp( true );
		yield return new WaitForSeconds( 3.0f );
		ShowDropBombHelp( false );
	}

	public override void HandlePlayerHitCheckpoint( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient )
	{
		if( checkpoint == mCheckpointFinal )
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit = true;
		}
	}

	/// <summary>
	/// Subtracts game delta time from the budget each frame and stops early once the active weapon
	/// type matches. It then yields one more frame. With a time of 0 or less, only that final frame
	/// is yielded.
	/// </summary>
	public IEnumerator WaitForWeaponOrTime( PurchasablesInfo.CATEGORIES weapon, float time )
	{
		float timeRemaining = time;
		while( timeRemaining > 0.0f )
		{
			timeRemaining -= EvTime.deltaGameTime;

			if( GetActivateWeaponType() == weapon )
			{
				break;
			}
			yield return null;
		}
		yield return null;
	}
}
