/*
 * Runs a drone-intercept mission as a coroutine that waits on flags set by the zone, destroy and
 * checkpoint handlers. After takeoff and the message zone, the player either enters the intercept
 * zone or shoots the flying drone. Either one releases the wait and earns star 1, and shooting the
 * drone also earns star 2. Optional stars come from buzzing three ships and from destroying the
 * crashed drone in one aircraft type. StartRestart resets all of this state before each run.
 */
using System.Collections;
using UnityEngine;
using SpriteGlow;
using DG.Tweening;
using UnityEngine.UI;

public class Mission0304 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject mFlyingDroneTarget;
	public GameObject mDroneInterceptZone;
	public GameObject mCrashedDroneTarget;
	public GameObject mMessageZone;
	public GameObject mBuzzShipATrigger;
	public GameObject mBuzzShipBTrigger;
	public GameObject mBuzzShipCTrigger;
	public GameObject mDroneTrail;
	public GameObject mCheckpointFinal;

	bool mDroneDestroyed;
	bool mDroneBombed;
	bool mFinalCheckpointHit;
	bool mHitDroneInterceptZone;
	bool mHitMessageZone;

	/// <summary>
	/// Incremented by BuzzedShip for each entry into any of the three ship triggers.
	/// </summary>
	int mShipsBuzzed;
	
	public override void StartRestart()
	{
		base.StartRestart();

		mDroneDestroyed = false;
		mDroneBombed = false;
		mFinalCheckpointHit = false;
		mHitDroneInterceptZone = false;
		mHitMessageZone = false;
		DisableObject( mDroneTrail );
		DisableObject( mCheckpointFinal );

		mShipsBuzzed = 0;
	}

	public override IEnumerator MainScript()
	{
		while( MissionReady == false )
		{
			yield return null;
		}
		
		ActivateCamera( "CamPreMission" );
		yield return WaitForTapOrTime( 10.0f );

		ActivateMenuGameRunning();
		ShowGameplayHud( true );

		ActivateCamera( "CamPlayer" );
		SetMissionPhase( PHASE.RUNNING );

		EnablePlayerInput( true );
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		EnableObject( mDroneTrail );
		TargetIndicatorOff( mFlyingDroneTarget );

		MissionMessage( "We lost control of one of our experimental airborne drones.");
		yield return new WaitForSeconds(6.0f);

		MissionMessage( "Follow the waypoints to the drone's last known location.");
		yield return new WaitForSeconds(6.0f);

		// Holds the script until GetAgl reports at least 45, then announces takeoff after one
		// second.
		while( GetAgl() < 45 )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		FlashMessage( "Airborne!" );

		while( mHitMessageZone == false )
		{
			yield return null;
		}

		MissionMessage( "Drone spotted.  Intercept and get visual confirmation." );
		DirectionPointerSet( mFlyingDroneTarget, CLR_PRIMARY );
		TargetIndicatorOn( mDroneInterceptZone );

		// Either entering the intercept zone or destroying the flying drone releases this wait.
		while( mHitDroneInterceptZone == false )
		{
			yield return null;
		}

		FlashMessage( "Drone Intercepted" );
		GotStar1();
		yield return new WaitForSeconds(1.0f);
		
		MissionMessage( "Excellent. Head to the final checkpoint." );
		DirectionPointerAdd( mFlyingDroneTarget, CLR_ENEMY );
		TargetIndicatorOn( mFlyingDroneTarget );
		TargetIndicatorOff( mDroneInterceptZone );
		EnableObject( mCheckpointFinal );
		DirectionPointerSet( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );
		TargetIndicatorOn( mCrashedDroneTarget );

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

	/// <summary>
	/// Both checks are independent, so a single event can only match the drone whose field equals
	/// the target.
	/// </summary>
	public override void HandleTargetDestroyed( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType )
	{
		// The flag limits star 2 and its messages to one award.
		if( target == mFlyingDroneTarget && !mDroneDestroyed )
		{
			mDroneDestroyed = true;
			// Also sets the intercept flag, so destroying the drone before reaching the zone still
			// lets MainScript pass its intercept wait and award star 1.
			mHitDroneInterceptZone = true;
			DirectionPointerRemove( mFlyingDroneTarget );
			TargetIndicatorOff( mDroneInterceptZone );
			FlashMessage( "Drone Destroyed" );
			MissionMessage( "Excellent! Head to the final checkpoint.");
			GotStar2();
		}

		if( target == mCrashedDroneTarget && !mDroneBombed )
		{
			// The flag is set whatever the aircraft, so only the first destruction decides star 4.
			// With TEXAN_PREMIUM the star is awarded; otherwise a warning is shown and no star
			// follows.
			mDroneBombed = true;
			if( PlayerAircraftType() == PurchasablesInfo.ITEMS.TEXAN_PREMIUM )
			{
				FlashMessage( "Crashed Drone Destroyed" );
				GotStar4();
			}
			else
			{
				FlashWarning( "Destroy with AT-6B Texan" );
			}
		}
	}
	
	public override void HandlePlayerEnterZone( GameObject player, GameObject zone )
	{
		base.HandlePlayerEnterZone( player, zone );

		if( zone == mDroneInterceptZone )
		{
			mHitDroneInterceptZone = true;
		}

		if( zone == mMessageZone )
		{
			mHitMessageZone = true;
		}
		
		if( zone == mBuzzShipATrigger )
		{
			BuzzedShip();
		}
		if( zone == mBuzzShipBTrigger )
		{
			BuzzedShip();
		}
		if( zone == mBuzzShipCTrigger )
		{
			BuzzedShip();
		}
	}

	/// <summary>
	/// Shared by all three ship triggers. The third buzz shows 3 of 3 and gives star 3, and higher
	/// counts show nothing.
	/// </summary>
	void BuzzedShip()
	{
		++mShipsBuzzed;
		switch( mShipsBuzzed )
		{
		case 1: FlashMessage( "Observation Ship\n1 of 3 Buzzed" ); break;
		case 2: FlashMessage( "Observation Ship\n2 of 3 Buzzed" ); break;
		case 3:
			FlashMessage( "Observation Ship\n3 of 3 Buzzed" );
			GotStar3();
			break;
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
