/*
 * Runs a mission where the player takes off, destroys five supply ships spread over two patrol
 * areas, and then lands in a water landing zone. MainScript is a coroutine that stops and waits on
 * flags. HandleTargetDestroyed and the zone enter and exit handlers set those flags as events
 * arrive, so the script only moves on after one of those handlers runs. Stars are awarded from the
 * destroy handler as each goal is met, not at the end of the script. StartRestart clears every
 * flag and counter and hides the rings and landing checkpoint, so a replay keeps none of the
 * previous run's progress.
 */
using UnityEngine;
using System.Collections;

public class Mission0703 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject   mActionAreaARing;
	public GameObject   mActionAreaBRing;
	public GameObject   mWaterLandingZone;
	public GameObject   mLandingCheckpoint;
	public GameObject	mEnemySubmarine;

	// Targets
	private const Classify.C TGT_SUPPLYSHIPA  = Classify.C.GROUP1;
	/// <summary>
	/// Supply ships come in two classification groups, one for each patrol area. Both groups count
	/// toward the same five-ship total.
	/// </summary>
	private const Classify.C TGT_SUPPLYSHIPB  = Classify.C.GROUP4;
	private const Classify.C TGT_SUBMARINE    = Classify.C.GROUP2;
	private const Classify.C TGT_COMBATSHIP   = Classify.C.GROUP3;

	// Conditions
	private bool                mInWaterLandingZone;
	private bool				mAllSupplyShipsDestroyed;
    private bool                mCombatShipTorpedoed;
    private bool                mCombatShipDestroyed;
	private bool				mSubmarineDestroyed;
	/// <summary>
	/// The total across both groups drives the "n of 5" messages. The separate A and B counts only
	/// decide when each area ring is removed.
	/// </summary>
	private int					mSupplyShipHitCount;
	private int					mSupplyShipHitACount;
	private int					mSupplyShipHitBCount;

    public override void StartRestart()
    {
        base.StartRestart();

        // Initialize mission conditions
        mInWaterLandingZone = false;
		mAllSupplyShipsDestroyed = false;
		mCombatShipTorpedoed = false;
		mCombatShipDestroyed = false;
		mSubmarineDestroyed = false;

		// The landing checkpoint and both area rings stay hidden until MainScript shows them. The
		// rings appear at the start of the run, and the checkpoint only after all five supply
		// ships are down.
		DisableObject(mLandingCheckpoint);

		DisableObject(mActionAreaARing);
		DisableObject(mActionAreaBRing);

		mSupplyShipHitCount  = 0;
		mSupplyShipHitACount = 0;
		mSupplyShipHitBCount = 0;
    }

    public override System.Collections.IEnumerator MainScript()
    {
        // Wait for MP Only and pre-mission to be completed
        while (!MissionReady)
            yield return null;

        ActivateCamera("CamPreMission");
        // Camera, HUD, input, physics and the timer are switched on only after this wait, so the
        // player cannot fly during the pre-mission view.
        yield return WaitForTapOrTime(10f);
        ActivateMenuGameRunning();
        ShowGameplayHud (true);
        ActivateCamera("CamPlayer");
        SetMissionPhase(PHASE.RUNNING);
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ShowClock();
        StartStopwatch();

        // Intro message
        EnableObject (mActionAreaARing);
		EnableObject (mActionAreaBRing);
        MissionMessage("There are two designated patrol areas ahead.");
        yield return new WaitForSeconds(6);
		MissionMessage("Locate and destroy 5 supply ships spotted operating in these areas.");

        // Wait for plane to get airborne
        while (GetAgl() < 45)
            yield return null;
        // Reached once GetAgl returns 45 or more. The pointers to both areas are added after this,
        // so they do not appear while the aircraft is still on the water.
        yield return new WaitForSeconds(1);
        FlashMessage("Airborne!");

        // activate ring direction indicator
        DirectionPointerAdd (mActionAreaARing, CLR_ENEMY);
		DirectionPointerAdd (mActionAreaBRing, CLR_ENEMY);

        // Blocks until the fifth supply-ship kill in HandleTargetDestroyed sets the flag. The
        // return-to-base messages and the landing checkpoint both wait on it.
        while (!mAllSupplyShipsDestroyed)
            yield return null;

        // Show specific mission message
        MissionMessage("Mission complete. You may now return to base.");
        yield return new WaitForSeconds(6);

		// Show specific mission message
		MissionMessage("Head to the landing location.");
		EnableObject(mLandingCheckpoint);
        // The pointer aims at the water landing zone, while the checkpoint shown above is a
        // separate object.
        DirectionPointerSet (mWaterLandingZone, CLR_FRIEND);

        // mInWaterLandingZone, kept by the enter and exit handlers, is passed to LandedInZone each
        // frame until it returns true.
        while (!LandedInZone(mInWaterLandingZone))
            yield return null;

        DirectionPointerClear();

        // The time multiplier goes back to 1 before the post phase and the end sequence start.
        SetTimeMultiplier (1);

        SetMissionPhase(PHASE.POST);
        yield return new WaitForSeconds(1);
		DisableObject (mLandingCheckpoint);
		StartScript (StandardEndOfMissionSequence ());
    }

    // Specific Handlers

	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{

		// determine targets destroyed
		if (target.Is(TGT_SUPPLYSHIPA) || target.Is(TGT_SUPPLYSHIPB))
		{
			// Every destroyed supply ship from either group raises the shared count. For example,
			// three group A and two group B kills bring it to 5, and case 5 sets the completion
			// flag and awards star 1. Counts above 5 match no case and show nothing.
			mSupplyShipHitCount++;

			switch (mSupplyShipHitCount)
			{
		
			case 1:
				FlashMessage("Supply Ship\n1 of 5 Destroyed");
				break;
			case 2:
				FlashMessage("Supply Ship\n2 of 5 Destroyed");
				break;
			case 3:
				FlashMessage("Supply Ship\n3 of 5 Destroyed");
				break;
			case 4:
				FlashMessage("Supply Ship\n4 of 5 Destroyed");
				break;
			case 5:
				FlashMessage("Supply Ship\n5 of 5 Destroyed");
                mAllSupplyShipsDestroyed  = true;
				GotStar1();
				break;
	
			}

			// Ring A is removed only when a group A kill happens while the submarine is already
			// destroyed and at least three group A kills have been counted. Destroying the
			// submarine afterwards does not run this check again.
			if (target.Is(TGT_SUPPLYSHIPA))
			{
				mSupplyShipHitACount++;

				if (mSubmarineDestroyed && mSupplyShipHitACount >= 3)
				{
					DisableObject(mActionAreaARing);
					DirectionPointerRemove(mActionAreaARing);
				}

			}

			// Ring B follows the same pattern: it needs the combat ship already destroyed and at
			// least two group B kills, and is checked only on a group B kill.
			if (target.Is(TGT_SUPPLYSHIPB))
			{
				mSupplyShipHitBCount++;

				if (mCombatShipDestroyed && mSupplyShipHitBCount >= 2)
				{
                    DisableObject(mActionAreaBRing);
					DirectionPointerRemove(mActionAreaBRing);
				}

			}

		}

        // Sinking the submarine awards star 2 and meets one of the two conditions for clearing
        // ring A.
        if (target.Is(TGT_SUBMARINE))
        {
			FlashMessage("Enemy Sub Destroyed");
			mSubmarineDestroyed = true;
			GotStar2();
        }

		// A destroyed combat ship counts for the ring B check whatever weapon was used.
		if (target.Is(TGT_COMBATSHIP))
		{

			// destroy barrage balloon
			BarrageBaloon b = target.GetComponent<BarrageBaloon>();
			// The ship's BarrageBaloon component, when it has one, is destroyed along with it.
			if (b != null)
			{
				b.Destroy ();
			}

			// A torpedo kill earns star 3. The premium Catalina earns star 4 whether or not a
			// torpedo was used.
			if (projectileType == ProjectileBase.TYPE.TORPEDO) {
				FlashMessage ("Ship Torpedoed And Destroyed");
				mCombatShipDestroyed = true;
				if (!mCombatShipTorpedoed) {
					mCombatShipTorpedoed = true;
				}
				GotStar3 ();
				if (PlayerAircraftType () == PurchasablesInfo.ITEMS.CATALINA_PREMIUM) {
					GotStar4 ();
				}
			
			} else {
				
				// Without a torpedo, star 3 is not awarded, but the ship still counts as
				// destroyed.
				FlashWarning("Must Destroy With Torpedoes");
                mCombatShipDestroyed = true;

				if (PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM)
				{
                    FlashMessage("Ship Successfully Destroyed");
					GotStar4();
				}
			
			}
	
		}


	}

	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone (player, zone);

		// The zone flag tracks presence: entering sets it and the exit handler clears it, so
		// leaving the zone before landing resets the condition.
		if (zone == mWaterLandingZone)
		{
			mInWaterLandingZone = true;
		}
	}

	public override void HandlePlayerExitZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerExitZone (player, zone);

		if (zone == mWaterLandingZone)
		{
			mInWaterLandingZone = false;
		}
	}

}
