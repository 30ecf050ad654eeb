/*
 * Runs a supply-delivery mission as a coroutine on MissionBase. The player takes off, drops
 * supplies in a drop zone, watches a short drop cutscene, then flies to a final checkpoint. The
 * zone, trigger and checkpoint overrides only set flags and counters, and MainScript polls those
 * flags each frame to move from one phase to the next. StartRestart clears the flags and hides the
 * later-phase objects so a restart begins from the pre-mission state. Stars come from finishing,
 * from course time, from buzzing both cargo ships and from flying the TEXAN_PREMIUM aircraft.
 */
using System.Collections;
using UnityEngine;

public class Mission0104:MissionBase
{
	[Header("Mission Objects")]
	public GameObject mWaypointGroupA;
	public GameObject mWaypointGroupB;
	public GameObject mTargetDropZone;
	public GameObject mSupplyDrop;
	public GameObject mCheckpointFinal;
	public GameObject mWeaponSelectZone;
	public GameObject mActivateWeaponZone;
	public GameObject mDroppedSupplyCrate;
	public GameObject mBuzzShipATrigger;
	public GameObject mBuzzShipBTrigger;

	/// <summary>
	/// Set by HandleTriggerEnter on the first entry into a trigger named "DropZone". MainScript
	/// waits on it before starting the drop cutscene.
	/// </summary>
	private bool mPackageDropped;
	/// <summary>
	/// One-shot guards, so each help coroutine starts at most once per run.
	/// </summary>
	private bool mHelpShown;
	private bool mHelpShown2;
	/// <summary>
	/// Set when the final checkpoint is hit. It releases MainScript's last wait, and from then on
	/// crash and damage events no longer reach the base handlers.
	/// </summary>
	private bool mFinalCheckpointHit;
	/// <summary>
	/// Counts buzz-trigger entries. BuzzedShip acts only when the count reaches 1 and 2.
	/// </summary>
	private int mShipsBuzzed;

	//==========================================
	public override void StartRestart()
	{
		base.StartRestart();
		mPackageDropped=false;
		mHelpShown=false;
		mHelpShown2=false;
		mFinalCheckpointHit=false;
		// Objects for the delivery and return legs stay hidden until MainScript enables them in
		// order.
		DisableObject(mDroppedSupplyCrate);
		DisableObject(mWaypointGroupA);
		DisableObject(mWaypointGroupB);
		DisableObject(mTargetDropZone);
		DisableObject(mSupplyDrop);
		DisableObject(mCheckpointFinal);
		mShipsBuzzed=0;
	}

	//==========================================
	public override IEnumerator MainScript()
	{
		while(!MissionReady)
		{
			yield return null;
		}

		ActivateCamera("CamPreMission");
		// The pre-mission camera stays up until a tap or 10 seconds, whichever comes first.
		yield return WaitForTapOrTime(10f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		CreateDrops(4);

		EnableObject(mWaypointGroupA);
		EnableObject(mTargetDropZone);

		MissionMessage("We need you to deliver these critical medical supplies ASAP.");
		yield return new WaitForSeconds(6f);
		MissionMessage("Use the optional waypoints to help guide you to the drop location.");
		yield return new WaitForSeconds(6f);
		MissionMessage("Make your way to drop zone by any means necessary.");

		// Holds until GetAgl reaches 45. "Airborne!" then follows one second later, and the
		// direction pointer appears only after a further 30 seconds.
		while(GetAgl() < 45f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		FlashMessage("Airborne!");
		yield return new WaitForSeconds(30f);

		DirectionPointerSet(mTargetDropZone,CLR_FRIEND);

		while(!mPackageDropped)
		{
			yield return null;
		}

		DirectionPointerClear();

		yield return new WaitForSeconds(3f);

		ShowGameplayHud(false);

		yield return new WaitForSeconds(.5f);

		// Time scale is set back to 1 before the cutscene, so the 3-second drop sequence plays at
		// normal speed.
		SetTimeMultiplier(1);

		DisableObject(mTargetDropZone);
		EnableObject(mSupplyDrop);

		ActivateCamera("CamSupplyDrop");

		// The aircraft is disabled while the supply-drop camera runs. It is levelled before
		// control returns, so the player resumes in level flight.
		DisableAircraft(true);

		yield return new WaitForSeconds(3f);

		LevelAircraft();
		ActivateCamera("CamPlayer");
		EnableAircraft();

		ShowGameplayHud(true);

		// Swaps the falling-drop object for the landed crate once the cutscene ends.
		EnableObject(mDroppedSupplyCrate);
		DisableObject(mSupplyDrop);

		EnableObject(mWaypointGroupB);
		// The checkpoint is made current before it is shown, which sets up the return leg.
		SetCheckpointCurrent(mCheckpointFinal);
		EnableObject(mCheckpointFinal);

		GotStar1();

		yield return new WaitForSeconds(STAR_AWARD_DELAY);

		MissionMessage("These medical supplies were desperately needed!");
		yield return new WaitForSeconds(6f);
		MissionMessage("Head back to safety. Stay low and fly to the final checkpoint.");
		yield return new WaitForSeconds(15f);

		DirectionPointerSet(mCheckpointFinal,CLR_FINAL_CHECKPOINT,FINAL_CHECKPOINT_OFFSET);

		while(!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();

		EnablePlayAreaTests(false);
		// StopTimer returns the elapsed course time used for the star 2 test below.
		float courseTime=StopTimer();
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);

		DisableObject(mCheckpointFinal);
		DisableObject(mWaypointGroupB);

		// A time of 150 or less earns star 2; for example, 149.8 earns it and 150.2 does not. The
		// extra delay runs only when star 4 is about to follow, so the two awards don't overlap.
		if(courseTime <= 150f)
		{
			GotStar2();
			if(PlayerAircraftType()==PurchasablesInfo.ITEMS.TEXAN_PREMIUM)
			{
				yield return new WaitForSeconds(STAR_AWARD_DELAY);
			}
		}

		// Star 4 depends only on the aircraft type, whatever the course time.
		if(PlayerAircraftType()==PurchasablesInfo.ITEMS.TEXAN_PREMIUM)
		{
			GotStar4();
		}

		StartScript(StandardEndOfMissionSequence());
	}

	//==========================================
	public override void HandlePlayerEnterZone(GameObject player,GameObject zone)
	{
		base.HandlePlayerEnterZone(player,zone);

		// Entering either buzz trigger adds one to the shared count through BuzzedShip.
		if(zone==mBuzzShipATrigger)
		{
			BuzzedShip();
		}
		if(zone==mBuzzShipBTrigger)
		{
			BuzzedShip();
		}
		if(zone==mWeaponSelectZone && !mHelpShown)
		{
			mHelpShown=true;
			StartScript(DoWeaponSelectHelp());
		}
		if(zone==mActivateWeaponZone && !mHelpShown2)
		{
			mHelpShown2=true;
			StartScript(DoWeaponActivateHelp());
		}
	}

	//==========================================
	void BuzzedShip()
	{
		// Trace: the first call makes the count 1 and shows "1 of 2". The second makes it 2, shows
		// "2 of 2" and awards star 3. Later calls match no case and show nothing.
		mShipsBuzzed++;
		switch(mShipsBuzzed)
		{
			case 1:{FlashMessage("Cargo Ship\n1 of 2 Buzzed");}break;
			case 2:{FlashMessage("Cargo Ship\n2 of 2 Buzzed");GotStar3();}break;
		}
	}

	//==========================================
	public IEnumerator DoWeaponSelectHelp()
	{
		// Hides the first waypoint group, then polls each frame until the active weapon category
		// is DROPS before hiding the selection help.
		DisableObject(mWaypointGroupA);

		MissionMessage("Fly toward the base and drop the supply crate inside the drop zone.");
		ShowSelectSupplyHelp(true);

		while(GetActivateWeaponType()!=PurchasablesInfo.CATEGORIES.DROPS)
		{
			yield return null;
		}
		ShowSelectSupplyHelp(false);
	}

	//==========================================
	public IEnumerator DoWeaponActivateHelp()
	{
		Debug.Log("DoWeaponActivateHelp() \n");
		ShowSupplyDropHelp(true);
		yield return new WaitForSeconds(3f);
		// The drop help stays visible for a fixed 3 seconds.
		ShowSupplyDropHelp(false);
	}

	//==========================================
	public override void HandleTriggerEnter(GameObject trigger,GameObject obj)
	{
		base.HandleTriggerEnter(trigger,obj);
		// The check is on the trigger's name only, and the entering object is not checked. The
		// flag limits the message and the state change to the first entry.
		if(trigger.name == "DropZone" && !mPackageDropped)
		{
			FlashMessage("Supplies Dropped!");
			mPackageDropped=true;
		}
	}

	//==========================================
	public override void HandlePlayerHitCheckpoint(GameObject player,GameObject checkpoint,bool hitCenter,bool hitOrient)
	{
		if(checkpoint==mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit=true;
		}
	}

	//=================================
	public override void HandlePlayerCrashed(GameObject other)
	{
		// Once the final checkpoint is hit, crashes are ignored so nothing disturbs the
		// end-of-mission sequence.
		if(!mFinalCheckpointHit)
		{
			base.HandlePlayerCrashed(other);
		}
	}

	//=================================
	public override void HandlePlayerDamaged(float damage)
	{
		// Damage is ignored after the final checkpoint, for the same reason as crashes.
		if(!mFinalCheckpointHit)
		{
			base.HandlePlayerDamaged(damage);
		}
	}
}
