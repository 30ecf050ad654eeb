/*
 * Scripts a guided carrier landing in which the approach passes a chain of trigger zones, each
 * unlocking the next prompt: throttle, then gear or flaps, then hook, then cut throttle.
 * MainScript is the coroutine that waits on each zone flag in turn. HandlePlayerEnterZone latches
 * those flags true, and HandlePlayerExitZone clears only the landing-zone flag, which therefore
 * tracks whether the aircraft is currently inside. Because the approach flags latch, a zone
 * crossed before the script starts waiting on it lets that wait pass at once. Star 1 is for
 * landing, and stars 2 to 4 depend on which aircraft type landed.
 */
using System.Collections;
using UnityEngine;

public class Mission0403 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mLandingZone;

    [Header("Help Objects")]
    public GameObject mDecelerationZone;
    public GameObject mGearDownZone;
    public GameObject mActivateHookZone;
    public GameObject mCutThrottleZone;

    /// <summary>
    /// The only flag cleared again; it is true only while the aircraft is inside mLandingZone.
    /// </summary>
    private bool mInLandingZone = false;
    /// <summary>
    /// Approach flags are set on first entry and never cleared in this class.
    /// </summary>
    private bool mHitDecelerationZone = false;
    private bool mHitGearDownZone = false;
    private bool mHitActivateHookZone = false;
    private bool mHitCutThrottleZone = false;

    public override void StartRestart()
    {
        base.StartRestart();
    }

    public override IEnumerator MainScript()
    {
        // wait until the mission settings are downloaded and the first pass of startrestart is completed
        while (!MissionReady)
        {
            yield return null;
        }

        // start the camera, allow a tap or time to start the mission.
        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10f);

        // Show the HUD and controls.
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");

        SetMissionPhase(PHASE.RUNNING);
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ShowClock();
        StartStopwatch();

        MissionMessage("Today will be your first time landing on a carrier.");
        yield return new WaitForSeconds(6f);
        MissionMessage("This requires more precise flying than ground landings.");
        yield return new WaitForSeconds(6f);
        MissionMessage("Follow the waypoints to the USS Enterprise.");
        
        // Waits until GetAgl reaches 45, then holds for 16 seconds before pointing at the landing
        // zone.
        while (GetAgl() < 45f)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);
        FlashMessage("Airborne!");
        yield return new WaitForSeconds(15f);

        DirectionPointerSet(mLandingZone, CLR_FRIEND);

        while (!mHitDecelerationZone)
        {
            yield return null;
        }

        // SENTINEL and SENTINEL_PREMIUM get a 50% throttle prompt and later a flaps prompt; every
        // other type gets 30% and a landing-gear prompt.
        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL || PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL_PREMIUM)
        {
            MissionMessage("Reduce throttle to 50% and begin your descent.");
            ShowReduceThrottle50Help(true);
            yield return new WaitForSeconds(3f);
            ShowReduceThrottle50Help(false);
        }
        else
        {
            MissionMessage("Reduce throttle to 30% and begin your descent.");
            ShowReduceThrottleHelp(true);
            yield return new WaitForSeconds(3f);
            ShowReduceThrottleHelp(false);
        }

        while (!mHitGearDownZone)
        {
            yield return null;
        }

        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL || PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL_PREMIUM)
        {
            MissionMessage("Now extend your flaps and approach the deck.");
            ShowFlapHelp(true);
            yield return new WaitForSeconds(3f);
            ShowFlapHelp(false);
        }
        else
        {
            MissionMessage("Now lower your landing gear and approach the deck.");
            ShowLowerGearHelp(true);
            yield return new WaitForSeconds(3f);
            ShowLowerGearHelp(false);
        }

        // Aircraft without a hook skip both the hook-zone wait and its prompt and go straight to
        // the cut-throttle wait.
        if (AircraftHasHook())
        {
            while (!mHitActivateHookZone)
            {
                yield return null;
            }

            MissionMessage("Lower the arrester hook to stop quickly once on the carrier.");
            ShowHookHelp(true);
            yield return new WaitForSeconds(3f);
            ShowHookHelp(false);
        }

        while (!mHitCutThrottleZone)
        {
            yield return null;
        }

        MissionMessage("Cut the throttle, then land.");
        ShowCutThrottleHelp(true);
        yield return new WaitForSeconds(3f);
        ShowCutThrottleHelp(false);

        // update the mission message and wait for us to land
        while(!mInLandingZone)
        {
            yield return null;
        }

        // let the player brake while we wait for the plane to stop.
        MissionMessage("Apply the brakes if needed.");

        // The flag is re-read on every pass of this loop, so LandedInZone always receives whether
        // the aircraft is still inside mLandingZone at that moment.
        while (!LandedInZone(mInLandingZone))
        {
            yield return null;
        }

        DirectionPointerClear();
        SetTimeMultiplier(1);
        GotStar1();

        // Each type check is separate and names different items, so only the star for the matching
        // type is given, after its award delay.
        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.WILDCAT || PlayerAircraftType() == PurchasablesInfo.ITEMS.WILDCAT_PREMIUM)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar2();
        }

        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS || PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS_PREMIUM)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar3();
        }

        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.SKYTRAIN || PlayerAircraftType() == PurchasablesInfo.ITEMS.SKYTRAIN_PREMIUM)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar4();
        }

        StartScript(StandardEndOfMissionSequence());
    }

    /// <summary>
    /// The zone checks are not exclusive; every matching field sets its own flag.
    /// </summary>
    public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone(player, zone);
        if (zone == mLandingZone)
        {
            mInLandingZone = true;
        }

        if (zone == mDecelerationZone)
        {
            mHitDecelerationZone = true;
        }

        if (zone == mGearDownZone)
        {
            mHitGearDownZone = true;
        }

        if (zone == mActivateHookZone)
        {
            mHitActivateHookZone = true;
        }

        if (zone == mCutThrottleZone)
        {
            mHitCutThrottleZone = true;
        }
    }

    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {

        base.HandlePlayerExitZone(player, zone);
        if (zone == mLandingZone)
        {
            mInLandingZone = false;
        }
    }
}
