/*
 * Scripts a transport mission that ends when the player lands in the landing zone. MainScript
 * plays timed briefing messages and waits until the aircraft is airborne. It then polls
 * LandedInZone with mInLandingZone, which the enter and exit handlers keep in step with the
 * player's presence in the zone. The enter handler also triggers one-time throttle and flak
 * messages and the tower buzz star. HandlePlayerPhotograph awards a star for photographing the sub
 * within 2000. Completion and time stars follow the landing, with the time taken from StopTimer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission0205 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWaypointGroup;

    public GameObject mDecelerationZone;
    public GameObject mFlakZone;
    public GameObject mLandingZone;

    public GameObject mBuzzTowerTrigger;
    public GameObject mTargetToPhotograph;
    
    /// <summary>
    /// One-shot flags, so each zone message and star is given at most once per run.
    /// </summary>
    bool mHitDecelerationZone = false;
    bool mHitFlakZone         = false;
    bool mInLandingZone       = false;
    bool mBuzzedTower         = false;
    bool mSubPhotographed     = false;
    
    public override void StartRestart()
    {
        base.StartRestart();

        mBuzzedTower         = false;
        mSubPhotographed     = false;

        mHitDecelerationZone = false;
        mHitFlakZone         = false;

        DisableObject (mWaypointGroup);
    }

    public override IEnumerator MainScript()
    {
        // Wait until mission finished loading
        while (MissionReady == false)
        {
            yield return null;
        }

        ActivateCamera ("CamPreMission");
        
        // Show start mission screen until user tap
        yield return WaitForTapOrTime (10.0f);
                
        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");

        SetMissionPhase (PHASE.RUNNING);
        EnablePlayerInput (true);

        EnableAircraftPhysics ();

        ShowClock ();
        StartStopwatch ();

        // Waypoints are enabled only once the player camera is active, since StartRestart disables
        // them.
        EnableObject (mWaypointGroup);

        // Mission message
        MissionMessage ("Transport our men to the base on the far side of Woodlark island.");
        
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("You may encounter light enemy fire along your flight path.");

        yield return new WaitForSeconds (6.0f);

        MissionMessage ("The C-47 Skytrain is slower to react than the fighters you are used to.");
        
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Reach a speed of 55 kts before gently pulling back to takeoff.");

        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Follow the waypoints to the drop off location.");


        while (GetAgl() < 45.0f)
        {
            yield return null;
        }

        yield return new WaitForSeconds (1.0f);

        FlashMessage ("Airborne!");
        // The landing zone pointer appears 61 seconds after GetAgl first reaches 45.
        yield return new WaitForSeconds (60.0f);
                
        // Set landing zone direction pointer
        DirectionPointerSet (mLandingZone, CLR_FRIEND);

        // Wait until landed in zone
        while (LandedInZone (mInLandingZone) == false)
        {
            // LandedInZone receives the current zone flag each frame, and the loop ends only once
            // it returns true.
            yield return null;
        }

        // Turn off direction pointer
        DirectionPointerClear();

        // StopTimer gives the course time used for the second star. A 250 s flight is within 255
        // and qualifies; a 260 s flight does not.
        float courseTime = StopTimer();
        SetTimeMultiplier (1);

        GotStar1();

        if (courseTime <= 255.0f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar2();
        }

        StartScript (StandardEndOfMissionSequence ());
    }
    
    bool ThrottleBelow50()
    {
        return GetThrottle() < 0.5f;
    }

    public override void HandlePlayerEnterZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone (player, zone);

        // Check for entered landing zone
        if (zone == mLandingZone)
        {
            // mInLandingZone is true only between entering and leaving the zone;
            // HandlePlayerExitZone clears it.
            mInLandingZone = true;
        }

        // Trigger zone hit
        if ( (zone == mDecelerationZone) && (mHitDecelerationZone == false) )
        {
            // Running the help as a coroutine shows the throttle help for 3 seconds and posts the
            // landing message 3 seconds later, without delaying this handler.
            mHitDecelerationZone = true;

            // Throttle help
            StartScript (DoReduceThrottleHelp());

            MissionMessage ("Reduce throttle to 30% and begin your descent.");
        }

        // Trigger zone hit
        if ( (zone == mFlakZone) && (mHitFlakZone == false) )
        {
            mHitFlakZone = true;

            MissionMessage ("You're being shot at. To avoid being hit by flak, fly as low as possible.");
        }

        // Check for buzz the tower
        if ( (mBuzzedTower == false) && (zone == mBuzzTowerTrigger) )
        {
            mBuzzedTower = true;
            GotStar3 ();
            FlashMessage ("Buzzed the Tower!");
        }
    }

    public IEnumerator DoReduceThrottleHelp()
    {
        ShowReduceThrottleHelp(true);
        yield return new WaitForSeconds (3.0f);
        ShowReduceThrottleHelp(false);
    
        yield return new WaitForSeconds (3.0f);
        MissionMessage ("Land on the airstrip.");
    }

    public override void HandlePlayerExitZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone (player, zone);
        
        // Check for exited landing zone
        if (zone == mLandingZone)
        {
            mInLandingZone = false;
        }

        // Leaving the flak zone posts this message on every exit, with no one-shot flag.
        if (zone == mFlakZone)
        {
            MissionMessage ("Survive and reach the runway with your men.");
        }
    }

    public override void HandlePlayerPhotograph ()
    {
        // After a successful photo, further presses return at once.
        if (mSubPhotographed == true) { return; }

        // 2000 is the range limit given to ObjectInView; non-visible results are shown as a
        // warning.
        var result = ObjectInView (mTargetToPhotograph, 2000.0f);

        if (result == VISIBILITY.VISIBLE)
        {
            mSubPhotographed = true;
            TargetIndicatorOff (mTargetToPhotograph);
            FlashMessage ("Enemy Sub Photographed!");
            GotStar4();
        }
        else
        {
            FlashWarning (VisibilityMessage (result));
        }
    }
}
