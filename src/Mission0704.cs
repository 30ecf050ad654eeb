/*
 * Runs a fleet-defence mission in which six kamikaze aircraft attack allied warships one at a
 * time. Friendly AAA guns are pointed at each kamikaze in turn, and once all six are gone the
 * player flies to a final checkpoint. MainScript steps through the targets, waiting each time on
 * mChangeTarget. OnKamekaziDestroyed sets that flag when a kamikaze-destroyed message arrives, and
 * it is registered as a listener in Initialize. HandleTargetScoreHit counts the player's own
 * kamikaze kills toward the ace quotas. HandleTargetDestroyed counts all kamikaze and warship
 * losses and fails the mission when the third warship is lost. Stars are granted in MainScript
 * after the last target, using flags set by these handlers.
 */
using UnityEngine;
using System.Collections;

public class Mission0704 : MissionBase
{
    /// <summary>
    /// In SetAAATarget, elements of mFriendlyAAA whose object has no AAAGun1 component are skipped.
    /// </summary>
    [Header("Mission Objects")]
    public GameObject [] mFriendlyAAA;
    public GameObject   mKamekazi1;
    public GameObject   mKamekazi2;
    public GameObject   mKamekazi3;
    public GameObject   mKamekazi4;
    public GameObject   mKamekazi5;
    public GameObject   mKamekazi6;
    public GameObject   mCheckpointFinal;

	// Targets
	private const Classify.C    mAllyWarShip   = Classify.C.GROUP1;
	/// <summary>
	/// Warships (group 1) and kamikaze aircraft (group 3) are told apart by classification group.
	/// </summary>
	private const Classify.C    mKamikaze      = Classify.C.GROUP3;

	// Conditions
	private bool                mAllPlanesDestroyed;
    private bool				mAceQuota;
    private bool				m2xAceQuota;
    private bool				m3xAceQuota;
    private bool                mAllWarshipsSurvived;
    private bool                mFinalCheckpointHit;
    /// <summary>
    /// Four counters are kept. mAllyWarships counts lost warships. mKamakaziDestroyed counts
    /// destroyed messages and paces the script. mAircraftShotdown counts every kamikaze destroyed
    /// through HandleTargetDestroyed. mPlayerKills counts only the player's scoring hits on
    /// kamikaze.
    /// </summary>
    private int                 mAllyWarships;
    private int                 mKamakaziDestroyed;
    private int                 mAircraftShotdown;
    private int                 mPlayerKills;
    private bool                mChangeTarget;

    /// <summary>
    /// Player-kill thresholds for the three ace flags: 2 kills for star 1, 4 for star 2, and 6,
    /// together with the premium Corsair, for star 4.
    /// </summary>
    private const int           AIRCRAFT_QUOTA = 2;
    private const int           AIRCRAFT_QUOTA2X = 4;
    private const int           AIRCRAFT_QUOTA3X = 6;

    public override void Initialize ()
    {
        base.Initialize();
		// Registered here, not in StartRestart, so a restart does not add it again. This listener
		// is what moves MainScript from one target to the next.
		MsgKamekaziDestroyed.Add (OnKamekaziDestroyed);
    }

    public override void StartRestart()
    {
        base.StartRestart();

        // Initialize mission conditions
        mAllWarshipsSurvived = true;
        // Warship survival starts true and is only ever cleared, on the first warship loss. The
        // checkpoint, target-change and quota flags all start false.
        mFinalCheckpointHit = false;
        mChangeTarget = false;
        mAllPlanesDestroyed = false;
        mAceQuota = false;
        m2xAceQuota = false;
        m3xAceQuota = false;

        DisableObject(mCheckpointFinal);

        mAllyWarships = 0;
        mKamakaziDestroyed = 0;
        mAircraftShotdown = 0;
        mPlayerKills = 0;
    }

    public override IEnumerator MainScript()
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
        MissionMessage("Protect the ships from attacking aircraft.");
        yield return new WaitForSeconds(6);
      
		yield return new WaitForSeconds(3);
		MissionMessage("Protect the ships from attacking aircraft. First target identified.");

		// set target for AAA
		TargetIndicatorOn (mKamekazi1);
		DirectionPointerSet (mKamekazi1, CLR_PRIMARY);
		SetAAATarget (mKamekazi1);

		// Holds until OnKamekaziDestroyed sets mChangeTarget for any kamikaze.
		while (!mChangeTarget)
			yield return null;

		TargetIndicatorOff (mKamekazi1);
		yield return new WaitForSeconds (1);
		MissionMessage("Protect the ships from attacking aircraft. Second target identified.");

		// set target for AAA
		TargetIndicatorOn (mKamekazi2);
		DirectionPointerSet (mKamekazi2, CLR_PRIMARY);
		SetAAATarget (mKamekazi2);
		// Cleared after retargeting, so the next wait holds until another kamikaze-destroyed
		// message arrives.
		mChangeTarget = false;

        while (!mChangeTarget)
            yield return null;

        TargetIndicatorOff (mKamekazi2);
        yield return new WaitForSeconds (1);

        // set target for AAA
        TargetIndicatorOn (mKamekazi3);
        DirectionPointerSet (mKamekazi3, CLR_PRIMARY);
        SetAAATarget (mKamekazi3);
        MissionMessage("Protect the ships from attacking aircraft. Third target identified.");
		mChangeTarget = false;

        while (!mChangeTarget)
            yield return null;

        TargetIndicatorOff (mKamekazi3);
        yield return new WaitForSeconds (1);

        // set target for AAA
        TargetIndicatorOn (mKamekazi4);
        DirectionPointerSet (mKamekazi4, CLR_PRIMARY);
        SetAAATarget (mKamekazi4);
        MissionMessage("Protect the ships from attacking aircraft. Fourth target identified.");
		mChangeTarget = false;

		while (!mChangeTarget)
			yield return null;

		TargetIndicatorOff (mKamekazi4);
        yield return new WaitForSeconds (1);

		// set target for AAA
		TargetIndicatorOn (mKamekazi5);
		DirectionPointerSet (mKamekazi5, CLR_PRIMARY);
		SetAAATarget (mKamekazi5);
		MissionMessage("Protect the ships from attacking aircraft. Fifth target identified.");
		mChangeTarget = false;

		while (!mChangeTarget)
			yield return null;

		TargetIndicatorOff (mKamekazi5);
        yield return new WaitForSeconds (1);

        // set target for AAA
        TargetIndicatorOn (mKamekazi6);
        DirectionPointerSet (mKamekazi6, CLR_PRIMARY);
        SetAAATarget (mKamekazi6);
        MissionMessage("Protect the ships from attacking aircraft. Sixth target identified.");
		mChangeTarget = false;

        // The sixth stage waits on mAllPlanesDestroyed instead. It becomes true once six destroyed
        // messages have been counted, whichever planes they were for.
        while (!mAllPlanesDestroyed)
            yield return null;

        TargetIndicatorOff (mKamekazi6);
        DirectionPointerClear ();

        // The final checkpoint becomes current and gets a pointer only after all six planes are
        // down.
        EnableObject (mCheckpointFinal);
        SetCheckpointCurrent (mCheckpointFinal);
        DirectionPointerSet (mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        MissionMessage("The fleet has been protected.");
		yield return new WaitForSeconds(6);
		MissionMessage("Head to the final checkpoint.");
		yield return new WaitForSeconds(6);

        // Stars are awarded before the player reaches the checkpoint, each followed by
        // STAR_AWARD_DELAY. For example, with 4 player kills both mAceQuota and m2xAceQuota are
        // set, so stars 1 and 2 are given here.
        if (mAceQuota)
        {
            GotStar1 ();
            yield return new WaitForSeconds (STAR_AWARD_DELAY);
        }

		if (m2xAceQuota)
		{
			GotStar2 ();
			yield return new WaitForSeconds (STAR_AWARD_DELAY);
		}
        
        if (mAllWarshipsSurvived)
		{
			GotStar3 ();
			yield return new WaitForSeconds (STAR_AWARD_DELAY);
		}

		// Star 4 needs all six kamikaze credited to the player and the premium Corsair. Here the
		// delay comes before the award instead of after it.
		if (m3xAceQuota && (PlayerAircraftType () == PurchasablesInfo.ITEMS.CORSAIR_PREMIUM))
		{
			yield return new WaitForSeconds (STAR_AWARD_DELAY);
			GotStar4 ();
		}

        while (!mFinalCheckpointHit)
            yield return null;

        DirectionPointerClear();
        // Play-area tests are turned off once the checkpoint is reached, before the end sequence
        // runs.
        EnablePlayAreaTests(false);
        SetTimeMultiplier (1);
        yield return new WaitForSeconds(1);
        DisableObject(mCheckpointFinal);

        StartScript(StandardEndOfMissionSequence());
    }

	public override void HandleTargetScoreHit(GameObject target, GameObject player, ProjectileBase.TYPE type)
	{

		// check if player destroyed kamikaze to determine quotas
		if (target.Is (mKamikaze))
		{
            // Only scoring hits on kamikaze count. The == checks set each flag at the moment the
            // count reaches its threshold: the second kill sets mAceQuota, the fourth m2xAceQuota
            // and the sixth m3xAceQuota. Flags set earlier stay set.
            mPlayerKills++;

            if (mPlayerKills == AIRCRAFT_QUOTA3X)
            {
                m3xAceQuota = true;
            }

            if (mPlayerKills == AIRCRAFT_QUOTA2X)
            {
                m2xAceQuota = true;
            }

            if (mPlayerKills == AIRCRAFT_QUOTA)
            {
                mAceQuota = true;
            }
		}

	}

	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE type)
	{

		// determine targets destroyed
		if (target.Is (mAllyWarShip))
		{
            // Losing the first warship costs star 3, and losing the third ends the mission.
            mAllyWarships++;

			switch (mAllyWarships)
			{

			case 1:
				FlashWarning ("Ally Warship\n1 of 3 destroyed");
                mAllWarshipsSurvived = false;
				break;
			case 2:
				FlashWarning ("Ally Warship\n2 of 3 destroyed");
				break;
			case 3:
				FlashWarning ("Ally Warship\n3 of 3 destroyed");
                // Failure path: pointers, time scale, HUD and input are shut off, the post-mission
                // camera is shown, and the fail menu is requested with 2 and SHIPDESTROYED as
                // arguments.
                DirectionPointerClear ();
                SetTimeMultiplier (1);
                Shutdown();
                ShowGameplayHud (false);
                EnablePlayerInput(false);
                ActivateCamera("CamPostMission");
				WaitAndShotMenuFailed (2, MenuFail.FAIL_STATE.SHIPDESTROYED);
				break;

			}

		}

		if (target.Is (mKamikaze))
		{
			// Counts kamikaze destroyed by anyone, for the progress messages only. The script
			// itself advances on the kamikaze-destroyed messages handled in OnKamekaziDestroyed.
			mAircraftShotdown++;

			switch (mAircraftShotdown)
			{

			case 1:
				FlashMessage ("Kamikaze Plane\n1 of 6 Destroyed");
				break;
			case 2:
				FlashMessage ("Kamikaze Plane\n2 of 6 Destroyed");
				break;
			case 3:
				FlashMessage ("Kamikaze Plane\n3 of 6 Destroyed");
				break;
			case 4:
				FlashMessage ("Kamikaze Plane\n4 of 6 Destroyed");
				break;
			case 5:
				FlashMessage ("Kamikaze Plane\n5 of 6 Destroyed");
				break;
			case 6:
				FlashMessage ("Kamikaze Plane\n6 of 6 Destroyed");
				break;

			}

		}

	}

	// Utility Functions

	public void SetAAATarget(GameObject target)
	{
		// Points every friendly gun at the same target. MainScript calls this once per stage.
		for (int i = 0; i < mFriendlyAAA.Length; i++)
		{
			AAAGun1 aaa = mFriendlyAAA [i].GetComponent<AAAGun1> ();
			if (aaa != null)
			{
				aaa.SetTarget (target);
			}
		}
	}

	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		// Only the final checkpoint is acted on here, and the base handler is not called.
		if (checkpoint == mCheckpointFinal)
		{
            FlashMessage ("Final Checkpoint!");
            mFinalCheckpointHit = true;
		}
	}

	private void OnKamekaziDestroyed(com.ootii.Messages.IMessage msg)
	{
		// Any destroyed message moves the script to the next target, whichever kamikaze it refers
		// to. The sixth message sets mAllPlanesDestroyed, and later ones leave it true.
		mChangeTarget = true;
		mKamakaziDestroyed++;

		if (mKamakaziDestroyed >= 6)
		{
			mAllPlanesDestroyed = true;
		}
	}

}
