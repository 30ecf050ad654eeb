/*
 * Runs a carrier torpedo-strike mission: the player must torpedo an enemy battleship, with ten
 * support ships and a shore depot as optional targets, then land back on the carrier. MainScript
 * waits on flags set by HandleTargetDestroyed and the zone handlers. Entering certain zones also
 * starts one-time help coroutines that show weapon-selection and launch hints. Stars come from the
 * destroy handler: star 1 for the battleship, 2 for all ten support ships, 3 for the torpedoed
 * depot, and 4 for the battleship with the premium Avenger. StartRestart clears the flags and
 * hides the objects that MainScript later shows.
 */
using UnityEngine;
using System.Collections;

public class Mission0705 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject   mWaypointGroup;
	public GameObject   mEnemyGlideslope;
	public GameObject   mActionAreaRing;
    public GameObject   mCarrierTakeoff;
	public GameObject   mCarrierLanding;
	public GameObject   mLandingGlideslope;
	public GameObject   mLandingZone;
    /// <summary>
    /// Each of these trigger zones starts its help coroutine the first time the player enters it.
    /// </summary>
    public GameObject   mWeaponSelectZone;
    public GameObject   mWeaponDropZone;
    public GameObject   mTurnEverythingOffZone;

	// Conditions
	private bool                    mInLandingZone;
	private bool                    mSupplyShipsDestroyed;
	private bool                    mBattleshipDestroyed;
    private bool                    mShoreBuildingTorpedoed;
    private bool                    mHelpShown;
	private bool                    mHelpShown2;
	private bool                    mHelpShown3;
	private int                     mNumShipsDestroyed;

	// Targets
	private const Classify.C mBattleship  = Classify.C.GROUP1;
	private const Classify.C mSupplyShip  = Classify.C.GROUP2;
	private const Classify.C mShoreTarget = Classify.C.GROUP3;

    public override void StartRestart()
    {
        base.StartRestart();

        // Initialize mission conditions
		mBattleshipDestroyed = false;
		mSupplyShipsDestroyed = false;
        mShoreBuildingTorpedoed = false;

        // Help flags are reset so each tip plays again after a restart.
        mHelpShown = false;
		mHelpShown2 = false;
		mHelpShown3 = false;

		DisableObject(mActionAreaRing);
        DisableObject(mCarrierLanding);
        DisableObject(mLandingGlideslope);
        DisableObject(mWaypointGroup);
		DisableObject(mEnemyGlideslope);

		mNumShipsDestroyed = 0;
    }

    public override System.Collections.IEnumerator MainScript()
    {
        // Wait for MP Only and pre-mission to be completed
        while (!MissionReady)
            yield return null;
        
        ActivateCamera("CamPreMission");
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
        EnableObject (mActionAreaRing);
        // The ring, waypoints and enemy glideslope are shown here. The help coroutines hide the
        // waypoints and glideslope later, when the player reaches the matching zones.
        EnableObject (mWaypointGroup);
		EnableObject (mEnemyGlideslope);
        MissionMessage("The enemy strike force is grouping on the far side of the island.");
        yield return new WaitForSeconds(6);
        MissionMessage("Intercept the enemy fleet and destroy their lead battleship with torpedoes.");

        // Wait for plane to get airborne
        while (GetAgl() < 45)
            yield return null;
        yield return new WaitForSeconds(1);
        FlashMessage("Airborne!");

        // Only a torpedo kill sets this flag, so the script does not move on if the battleship is
        // destroyed by another weapon.
        while (!mBattleshipDestroyed)
            yield return null;

        // The message depends on whether both secondary goals are done. In either case the landing
        // setup below follows without waiting.
        if (!mSupplyShipsDestroyed || !mShoreBuildingTorpedoed)
        {
            MissionMessage("Battleship sunk! Return to carrier or complete secondary objectives.");
        }
        else
        {
            MissionMessage("The enemy battleship has been Destroyed!");
            yield return new WaitForSeconds(6);
            MissionMessage("Return to the carrier. Your primary objective is complete.");
        }

        // The takeoff carrier object is hidden, the landing carrier and glideslope are shown, and
        // the pointer moves to the landing carrier.
        DisableObject(mCarrierTakeoff);
        EnableObject(mCarrierLanding);
        EnableObject(mLandingGlideslope);
        DirectionPointerSet (mCarrierLanding, CLR_FRIEND);

        // mInLandingZone, kept by the enter and exit handlers, is passed to LandedInZone each
        // frame until it returns true.
        while (!LandedInZone(mInLandingZone))
            yield return null;

        DirectionPointerClear();

        SetTimeMultiplier (1);
        DisableObject (mLandingGlideslope);
        StartScript(StandardEndOfMissionSequence());
    }

    // Specific Handlers

    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{

		// check destructed target
		if (target.Is (mSupplyShip))
		{
			// Every support-ship kill counts, whatever the weapon. The tenth sets the flag and
			// awards star 2, and further kills match no case.
			mNumShipsDestroyed++;

			switch (mNumShipsDestroyed)
			{

			case 1:
				FlashMessage ("Support Ship\n1 of 10 Destroyed!");
				break;
			case 2:
				FlashMessage ("Support Ship\n2 of 10 Destroyed!");
				break;
			case 3:
				FlashMessage ("Support Ship\n3 of 10 Destroyed!");
				break;
			case 4:
				FlashMessage ("Support Ship\n4 of 10 Destroyed!");
				break;
			case 5:
				FlashMessage ("Support Ship\n5 of 10 Destroyed!");
				break;
			case 6:
				FlashMessage ("Support Ship\n6 of 10 Destroyed!");
				break;
			case 7:
				FlashMessage ("Support Ship\n7 of 10 Destroyed!");
				break;
			case 8:
				FlashMessage ("Support Ship\n8 of 10 Destroyed");
				break;
			case 9:
				FlashMessage ("Support Ship\n9 of 10 Destroyed");
				break;
			case 10:
				FlashMessage ("Support Ship\n10 of 10 Destroyed");
				mSupplyShipsDestroyed = true;
				GotStar2 ();
				break;

			}

		}

		if (target.Is (mShoreTarget))
		{

			// Each torpedo kill on a shore target sets the flag and calls GotStar3. Other weapons
			// only trigger a warning, and only until a torpedo kill has happened.
			if (projectileType == ProjectileBase.TYPE.TORPEDO)
			{
                mShoreBuildingTorpedoed = true;
				FlashMessage ("Depot Torpedoed And Destroyed");
				GotStar3 ();
			}
			else if (!mShoreBuildingTorpedoed)
			{
				FlashWarning ("Must Destroy With Torpedoes");
			}

		}

		// A torpedo kill sets the flag and awards star 1, plus star 4 in the premium Avenger. A
		// kill by another weapon leaves the flag false and shows a warning until a torpedo kill
		// has happened.
		if (target.Is (mBattleship))
		{
			
			// destroy ship
			if (projectileType == ProjectileBase.TYPE.TORPEDO)
			{
				mBattleshipDestroyed = true;
				FlashMessage ("Battleship Torpedoed And Destroyed");
				GotStar1 ();
				if (PlayerAircraftType() == PurchasablesInfo.ITEMS.AVENGER_PREMIUM)
				{
					GotStar4();
				}
			}
			else if (!mBattleshipDestroyed)
			{
				FlashWarning ("Must Destroy With Torpedoes");
			}

		}

        // This check runs after every destroyed target, so the ring is hidden as soon as the last
        // of the three goals is met.
        if (mShoreBuildingTorpedoed && mBattleshipDestroyed && mSupplyShipsDestroyed)
			DisableObject (mActionAreaRing);

	}

	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone (player, zone);

		if (zone == mLandingZone)
		{
			mInLandingZone = true;
		}

        // Each tip is guarded by its own flag, so re-entering a zone does not replay it until
        // StartRestart clears the flag.
        if (zone == mWeaponSelectZone && !mHelpShown)
        {
            mHelpShown = true;
            StartScript(DoWeaponSelectHelp());
        }

		if (zone == mTurnEverythingOffZone && !mHelpShown2)
		{
			mHelpShown2 = true;
			StartScript (DoBombSelectHelp());
		}

        if (zone == mWeaponDropZone && !mHelpShown3)
        {
            mHelpShown3 = true;
            StartScript(DoLaunchTorpedoHelp());
        }
    }

    /// <summary>
    /// Hides the waypoint group and shows the torpedo-select hint for 4 seconds. After 8 more
    /// seconds it gives the aiming message, so it runs 12 seconds in total.
    /// </summary>
    public IEnumerator DoWeaponSelectHelp()
    {
        DisableObject (mWaypointGroup);

        MissionMessage("Switch weapons and select your torpedoes.");
        ShowSelectTorpedosHelp (true);
        yield return new WaitForSeconds(4);
        ShowSelectTorpedosHelp (false);
        yield return new WaitForSeconds(8);
        MissionMessage("Aim for the green target to launch a torpedo at the enemy ship.");
    }

    /// <summary>
    /// Shows the launch hint for 4 seconds, then hides it.
    /// </summary>
    public IEnumerator DoLaunchTorpedoHelp()
    {
        ShowLaunchTorpedoHelp (true);
        yield return new WaitForSeconds(4);
        ShowLaunchTorpedoHelp (false);
    }

	/// <summary>
	/// Hides the enemy glideslope and shows the objective reminder along with the torpedo view
	/// hint, which is hidden after 4 seconds.
	/// </summary>
	public IEnumerator DoBombSelectHelp()
	{
		DisableObject (mEnemyGlideslope);
	
		MissionMessage("Intercept the enemy fleet and use torpedoes to destroy the lead battleship.");
		ShowViewTorpedoHelp (true);
		yield return new WaitForSeconds(4);
		ShowViewTorpedoHelp (false);
	}

	public override void HandlePlayerExitZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerExitZone (player, zone);

		// Leaving the landing zone clears the flag, so LandedInZone in MainScript no longer sees
		// the player as inside it.
		if (zone == mLandingZone)
		{
			mInLandingZone = false;
		}
	}

}
