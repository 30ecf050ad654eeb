/*
 * Scripts a landing practice: waypoints lead to an airfield, and the mission ends when
 * LandedInZone reports a landing while the player is inside the landing zone. The zone overrides
 * keep a flag saying whether the player is inside the zone, and on first entry to each approach
 * zone they start a timed help overlay with a matching message. Finding the crash-site trigger
 * awards star 3 once. After landing, MainScript stops the timer and awards stars 1, 2 and 4 with
 * delays between them.
 */
using System.Collections;
using UnityEngine;

public class Mission0201:MissionBase
{
	[Header("Mission Objects")]
	public GameObject mWaypointGroup;
	public GameObject mLandingZone;
	public GameObject mDecelerationZone;
	public GameObject mGearDownZone;
	public GameObject mCutThrottleZone;
	public GameObject mCrashSiteTrigger;

	private bool mDecelerationHelpShown;
	private bool mGearDownHelpShown;
	private bool mCutThrottleHelpShown;
	private bool mBrakeHelpShown;
	/// <summary>
	/// True while the player is inside the landing zone. It is set on entry, cleared on exit, and
	/// passed to LandedInZone every frame.
	/// </summary>
	private bool mInLandingZone;
	/// <summary>
	/// Guards star 3, so it is awarded only on the first entry to the crash site.
	/// </summary>
	private bool mDiscoveredCrashSite;

	//==========================================
	public override void StartRestart()
	{
		base.StartRestart();
		mDecelerationHelpShown=false;
		mGearDownHelpShown=false;
		mCutThrottleHelpShown=false;
		mBrakeHelpShown=false;
		mDiscoveredCrashSite=false;
		DisableObject(mWaypointGroup);
	}

	//==========================================
	public override IEnumerator MainScript()
	{
		while(!MissionReady)
		{
			yield return null;
		}

		ActivateCamera("CamPreMission");
		yield return WaitForTapOrTime(10f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		EnableObject(mWaypointGroup);

		MissionMessage("Today we will practice landing at the northern landing strip.");
		yield return new WaitForSeconds(8f);
		MissionMessage("There are also reports of a B-29 that has gone missing.");
		yield return new WaitForSeconds(8f);
		MissionMessage("Follow the waypoints to reach the airfield, and keep your eyes peeled for that bomber.");
		// The landing-zone pointer appears only 30 seconds after the last briefing message.
		yield return new WaitForSeconds(30f);

		DirectionPointerSet(mLandingZone,CLR_FRIEND);

		// Polled every frame with the current value of the zone-occupancy flag.
		while(!LandedInZone(mInLandingZone))
		{
			yield return null;
		}

		DirectionPointerClear();

		float courseTime=StopTimer();
		SetTimeMultiplier(1);
		// Star 1 comes on landing. Star 2 follows after STAR_AWARD_DELAY only if the time is 90 or
		// less; for example, 85 earns it and 95 does not.
		GotStar1();
		if(courseTime <= 90f)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar2();
		}

		// Star 4 depends only on flying the SKYTRAIN_PREMIUM aircraft, and it is delayed after any
		// earlier award.
		if(PlayerAircraftType()==PurchasablesInfo.ITEMS.SKYTRAIN_PREMIUM)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar4();
		}

		StartScript(StandardEndOfMissionSequence());
	}

	//==========================================
	public override void HandlePlayerEnterZone(GameObject player,GameObject zone)
	{
		base.HandlePlayerEnterZone(player,zone);
		// Entering the landing zone also triggers the brake help further down in this method.
		if(zone==mLandingZone)
		{
			mInLandingZone=true;
		}
		if(zone==mCrashSiteTrigger && !mDiscoveredCrashSite)
		{
			mDiscoveredCrashSite=true;
			GotStar3();
			FlashMessage("Crash Site Located!");
		}
		// Each approach zone starts its help overlay and message once, guarded by its own flag.
		// The overlays run as separate coroutines, so they don't block this handler.
		if(!mDecelerationHelpShown && zone==mDecelerationZone)
		{
			mDecelerationHelpShown=true;
			StartScript(DoReduceThrottleHelp());
			MissionMessage("Reduce throttle to 50% and begin your descent.");
		}

		if(!mGearDownHelpShown && zone==mGearDownZone)
		{
			mGearDownHelpShown=true;
			StartScript(DoGearDownHelp());
			MissionMessage("Lower your landing gear and approach the airfield.");
		}

		if(!mCutThrottleHelpShown && zone==mCutThrottleZone)
		{
			mCutThrottleHelpShown=true;
			StartScript(DoCutThrottleHelp());
			MissionMessage("Cut the throttle, then gently set her down.");
		}

		if(!mBrakeHelpShown && zone==mLandingZone)
		{
			mBrakeHelpShown=true;
			StartScript(DoBrakeHelp());
			MissionMessage("Once your wheels are on the ground, apply the brake.");
		}
	}

	//==========================================
	public IEnumerator DoReduceThrottleHelp()
	{
		// Each help coroutine in this class shows its overlay for a fixed 3 seconds.
		ShowReduceThrottle50Help(true);
		yield return new WaitForSeconds(3f);
		ShowReduceThrottle50Help(false);
	}

	//==========================================
	public IEnumerator DoGearDownHelp()
	{
		ShowLowerGearHelp(true);
		yield return new WaitForSeconds(3f);
		ShowLowerGearHelp(false);
	}

	//==========================================
	public IEnumerator DoCutThrottleHelp()
	{
		ShowCutThrottleHelp(true);
		yield return new WaitForSeconds(3f);
		ShowCutThrottleHelp(false);
	}

	//==========================================
	public IEnumerator DoBrakeHelp()
	{
		ShowBrakesHelp(true);
		yield return new WaitForSeconds(3f);
		ShowBrakesHelp(false);
	}

	//==========================================
	public override void HandlePlayerExitZone(GameObject player,GameObject zone)
	{
		base.HandlePlayerExitZone(player,zone);
		if(zone==mLandingZone)
		{
			// Clearing the flag on exit means a landing outside the zone is not reported as inside
			// it.
			mInLandingZone=false;
		}
	}

	//==========================================
	public bool ThrottleBelow50()
	{
		// True only strictly below half throttle; for example, 0.49 returns true and 0.50 returns
		// false.
		return (GetThrottle() < .5f);
	}
}
