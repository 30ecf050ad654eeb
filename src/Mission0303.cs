/*
 * Runs a bombing mission as one coroutine that moves from stage to stage by polling flags every
 * frame, while the event overrides set those flags and count hits. StartRestart clears every flag
 * and counter and hides the second waypoint group and the final checkpoint. MainScript turns both
 * back on only once the airstrip is marked destroyed. The run goes: wait for MissionReady, show
 * the briefing camera, start flight, reach the message zone, hit the airstrip, then the optional
 * towers and a timed star, then the final checkpoint and the shared end-of-mission sequence.
 */
using System.Collections;
using UnityEngine;
using SpriteGlow;
using DG.Tweening;
using UnityEngine.UI;

public class Mission0303 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject mWaypointGroupA;
	public GameObject mWaypointGroupB;
	public GameObject mMessageZone;
	public GameObject mEnemyAirstripSection1;
	public GameObject mEnemyAirstripSection2;
	public GameObject mEnemyAirstripSection3;
	public GameObject mCheckpointFinal;

	//Secondary Targets
	[Header ("Secondary Targets")]
	public GameObject mTargetTower1;
	public GameObject mTargetTower2;
	public GameObject mTargetTower3;
	public GameObject mTargetTower4;
	public GameObject mTargetTower5;
	public GameObject mTargetTower6;
	
	/// <summary>
	/// MainScript polls these three flags; HandleTargetDestroyed, HandlePlayerEnterZone and
	/// HandlePlayerHitCheckpoint set them.
	/// </summary>
	bool mAirstripDestroyed;
	bool mHitMessageZone;
	bool mFinalCheckpointHit;
	
	int mTowersDestroyed;
	/// <summary>
	/// Counts airstrip sections hit. Each section field is set to null once counted.
	/// </summary>
	int mEnemyAirstripDamaged;

	public override void StartRestart ()
	{
		base.StartRestart ();
		
		mAirstripDestroyed = false;
		mHitMessageZone = false;
		mFinalCheckpointHit = false;

		DisableObject( mWaypointGroupB );
		DisableObject( mCheckpointFinal );
		
		mTowersDestroyed = 0;
		mEnemyAirstripDamaged = 0;
	}
	
	public override IEnumerator MainScript ()
	{
		while( MissionReady == false )
		{
			yield return null;
		}
		
		ActivateCamera("CamPreMission");
		yield return WaitForTapOrTime(10.0f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);

		ActivateCamera("CamPlayer");
		SetMissionPhase( PHASE.RUNNING );

		EnablePlayerInput( true );
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		MissionMessage( "The enemy is building an airfield on the far side of the island.");
		yield return new WaitForSeconds(6.0f);
		MissionMessage( "Bomb the airfield so their planes can no longer takeoff." );
		yield return new WaitForSeconds(6.0f);
		MissionMessage( "Follow the waypoints to the enemy location.");
		// The pointer to the middle airstrip section appears only 50 seconds after the last
		// briefing message.
		yield return new WaitForSeconds(50.0f);

		DirectionPointerSet( mEnemyAirstripSection2, CLR_PRIMARY );
		
		while( mHitMessageZone == false )
		{
			yield return null;
		}


		MissionMessage( "Bomb the airfield!" );

		// Released by HandleTargetDestroyed after the first airstrip section falls.
		while( mAirstripDestroyed == false )
		{
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		EnableObject( mCheckpointFinal );
		EnableObject( mWaypointGroupB );
		DirectionPointerSet( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );
		
		TargetIndicatorOn( mTargetTower1 );
		TargetIndicatorOn( mTargetTower2 );
		TargetIndicatorOn( mTargetTower3 );
		TargetIndicatorOn( mTargetTower4 );
		TargetIndicatorOn( mTargetTower5 );
		TargetIndicatorOn( mTargetTower6 );

		
		// Star 2 needs the airstrip down within 90 of mission elapsed time, for example 85 earns
		// it and 91 does not. The delays on either side separate the award from the next message.
		if( GetMissionElapsedTime() <= 90 )
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar2();
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
		}
		
		MissionMessage( "Excellent job! That should slow the enemy down." );
		yield return new WaitForSeconds(6.0f);

		MissionMessage( "Make your escape to the final checkpoint." );
		// Either Dauntless variant gets star 4 one second after the escape message.
		if( PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS ||
			PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS_PREMIUM )
		{
			yield return new WaitForSeconds(1.0f);
			GotStar4();
		}
		
		while( mFinalCheckpointHit == false )
		{
			yield return null;
		}
		
		// The pointer and the play-area tests are turned off and the time multiplier is reset to 1
		// before the pause. Star 1 then leads into the end sequence.
		DirectionPointerClear();
		EnablePlayAreaTests( false );
		SetTimeMultiplier(1);
		yield return new WaitForSeconds(1.0f);
		DisableObject( mCheckpointFinal );

		GotStar1();
		StartScript(StandardEndOfMissionSequence());
	}
	
	public override void HandleTargetDestroyed( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType )
	{
		if( target == mEnemyAirstripSection1 )
		{
			FlashMessage( "Airstrip Hit" );
			++mEnemyAirstripDamaged;
			mEnemyAirstripSection1 = null;
		}
		if( target == mEnemyAirstripSection2 )
		{
			FlashMessage( "Airstrip Hit" );
			++mEnemyAirstripDamaged;
			mEnemyAirstripSection2 = null;
		}
		if( target == mEnemyAirstripSection3 )
		{
			FlashMessage( "Airstrip Hit" );
			++mEnemyAirstripDamaged;
			mEnemyAirstripSection3 = null;
		}

		// Any one section is enough: the first hit, whichever section it is, brings the count to 1
		// and marks the airstrip destroyed. A second hit brings it to 2, so this block, also
		// guarded by the flag, runs only once.
		if( mEnemyAirstripDamaged == 1 && !mAirstripDestroyed )
		{
			mAirstripDestroyed = true;
			DirectionPointerClear();
			TargetIndicatorOff( mEnemyAirstripSection2 );
			DisableObject( mWaypointGroupA );
		}
		if( target == mTargetTower1 )
		{
			TowerDestroyed();
			mTargetTower1 = null;
		}
		if( target == mTargetTower2 )
		{
			TowerDestroyed();
			mTargetTower2 = null;
		}
		if( target == mTargetTower3 )
		{
			TowerDestroyed();
			mTargetTower3 = null;
		}
		if( target == mTargetTower4 )
		{
			TowerDestroyed();
			mTargetTower4 = null;
		}
		if( target == mTargetTower5 )
		{
			TowerDestroyed();
			mTargetTower5 = null;
		}
		if( target == mTargetTower6 )
		{
			TowerDestroyed();
			mTargetTower6 = null;
		}

	}

	/// <summary>
	/// Counts tower kills and shows the running total. The sixth kill also gives star 3, and counts
	/// above 6 match no case and show nothing.
	/// </summary>
	void TowerDestroyed()
	{
		++mTowersDestroyed;
		switch( mTowersDestroyed )
		{
		case 1: FlashMessage( "Lookout Tower\n1 of 6 Destroyed" ); break;
		case 2: FlashMessage( "Lookout Tower\n2 of 6 Destroyed" ); break;
		case 3: FlashMessage( "Lookout Tower\n3 of 6 Destroyed" ); break;
		case 4: FlashMessage( "Lookout Tower\n4 of 6 Destroyed" ); break;
		case 5: FlashMessage( "Lookout Tower\n5 of 6 Destroyed" ); break;
		case 6:
			FlashMessage( "Lookout Tower\n6 of 6 Destroyed" );
			GotStar3();
			break;
		}
	}

	public override void HandlePlayerEnterZone( GameObject player, GameObject zone )
	{
		base.HandlePlayerEnterZone( player, zone );

		if( zone == mMessageZone )
		{
			// Releases the MainScript wait that comes before the "Bomb the airfield!" message.
			mHitMessageZone = true;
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

	/// <summary>
	/// Subtracts game delta time from the budget each frame and stops early if the active weapon
	/// type matches. In both cases it yields one more frame at the end. With a time of 3 and no
	/// match, it runs about 3 seconds of game time; with a time of 0 or less, the loop is skipped
	/// and only the final frame is yielded.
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
