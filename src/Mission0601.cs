/*
 * Runs a mission in which the player must destroy three shore bunkers to protect three allied
 * ships crossing a channel, with AAA guns and ship escort as optional goals for extra stars.
 * StartRestart resets every flag and counter and re-enables the flak zones. MainScript then drives
 * the sequence as a coroutine, polling flags each frame that the event handlers set.
 * HandleTargetDestroyed counts bunkers, AAA guns and lost ships, HandleTriggerEnter counts ships
 * reaching the allied checkpoint, and HandlePlayerHitCheckpoint releases the final wait.
 * ShowStar23 awards the ship stars and stops further ship counting once all bunkers and guns are
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission0601.cs
/// 
/// Mission script class for Mission 0601 (Mission 6, Level 1) of Carrier Glide.
/// </summary>
public class Mission0601 : MissionBase 
{
	/// <summary>
	/// The bunkers get indicators and direction pointers through these references, but their
	/// destruction is counted through the GROUP1 classification, not by comparing references.
	/// </summary>
	[Header("Enemy Cannons")]
	public GameObject mPrimaryTargetA;
	public GameObject mPrimaryTargetB;
	public GameObject mPrimaryTargetC;

	/// <summary>
	/// The six AAA guns form three pairs (A/B, C/D, E/F); once both guns of a pair are gone,
	/// HandleTargetDestroyed disables flak zone A, B or C respectively.
	/// </summary>
	[Header("Group 1 AAA")]
	public GameObject mSecondaryTargetA;
	public GameObject mSecondaryTargetB;  

	[Header("Group 2 AAA")]
	public GameObject mSecondaryTargetC;
	public GameObject mSecondaryTargetD;

	[Header("Group 3 AAA")]
	public GameObject mSecondaryTargetE;
	public GameObject mSecondaryTargetF;

	[Header("Flak Zones")]
	public GameObject mFlakZoneA;
	public GameObject mFlakZoneB;
	public GameObject mFlakZoneC;

    /// <summary>
    /// A ship reference is set to null when that ship is destroyed, so the equality checks in both
    /// handlers stop matching it; mAlliedCheckpoint is the trigger a ship must enter to count as
    /// rescued.
    /// </summary>
    [Header("Allied Ships")]
    public GameObject mAlliedShipA;
    public GameObject mAlliedShipB;
    public GameObject mAlliedShipC;
    public GameObject mAlliedCheckpoint;
    public GameObject mCheckpointFinal; 

	/// <summary>
	/// Every flag and counter here is reset in StartRestart; some are polled by MainScript, others
	/// guard one-time star awards.
	/// </summary>
	private bool mFinalCheckpointHit;
	private bool mAllBunkersDestroyed;
    private bool mAllAAAGunsDestroyed;
	private bool mAllAlliedShipsDestroyed;
	private bool m1stAlliedShipRescued;
	private bool m3AlliedShipsRescued;
    /// <summary>
    /// Once true, ships entering the allied checkpoint are no longer counted.
    /// </summary>
    private bool mEndShipSearch;  

    private int mBunkersHit;
	private int mAAAGunHit;
	private int mAlliedShipDestroyed;
	private int mAlliedShipRescued; 
	
	// Enemy groups
    private const Classify.C mBunker = Classify.C.GROUP1;
    /// <summary>
    /// target.Is tests a destroyed object against these groups: GROUP1 marks bunkers and GROUP2
    /// marks AAA guns.
    /// </summary>
    private const Classify.C mAAAGun = Classify.C.GROUP2; 
	
	public Mission0601() 
	{
	}

	public override void StartRestart()
	{
		// The base class resets first, then this mission's own state is cleared.
		base.StartRestart();

		mFinalCheckpointHit = false;
		mAllBunkersDestroyed = false;
        mAllAAAGunsDestroyed = false;
		mAllAlliedShipsDestroyed = false;
		m1stAlliedShipRescued = false;
		m3AlliedShipsRescued = false;
        mEndShipSearch = false;  

        // The final checkpoint stays hidden until MainScript sees all three bunkers destroyed.
        DisableObject(mCheckpointFinal); 

		EnableObject(mFlakZoneA);
		EnableObject(mFlakZoneB);
		EnableObject(mFlakZoneC);

		mBunkersHit = 0;
		mAAAGunHit = 0;
		mAlliedShipDestroyed = 0; 
		mAlliedShipRescued = 0;
	} 
	
	public override IEnumerator MainScript() 
	{
		// yield return null waits one frame, so this polls until the base reports the mission
		// ready.
		while (!MissionReady) 
		{
			yield return null;
		}
		ActivateCamera("CamPreMission");

        TargetIndicatorOn(mPrimaryTargetA);
        TargetIndicatorOn(mPrimaryTargetB);
        TargetIndicatorOn(mPrimaryTargetC);

        TargetIndicatorOn(mAlliedShipA);
        TargetIndicatorOn(mAlliedShipB);
        TargetIndicatorOn(mAlliedShipC);

        // The pre-mission camera stays up until the player taps or 10 seconds pass.
        yield return WaitForTapOrTime(10.0f);

        ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");

		SetMissionPhase(MissionBase.PHASE.RUNNING);

		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
        StartStopwatch();

        MissionMessage("You're going through heavily defended hostile territory.");
        yield return new WaitForSeconds(6);

        MissionMessage("You must protect the 3 allied ships as they steam through the channel.");
        yield return new WaitForSeconds(6);

        MissionMessage("Protect the ships by destroying the 3 artillery bunkers along the shore.");

        DirectionPointerAdd(mPrimaryTargetA, CLR_PRIMARY);
        DirectionPointerAdd(mPrimaryTargetB, CLR_PRIMARY);
        DirectionPointerAdd(mPrimaryTargetC, CLR_PRIMARY); 

        // Set only when the third bunker falls in HandleTargetDestroyed.
        while (!mAllBunkersDestroyed)
        {
            yield return null;
        }

        // If all three ships already reached the checkpoint before the last bunker fell, the
        // player is sent straight on; otherwise escorting the ships stays optional.
        if(!m3AlliedShipsRescued)
        {
            MissionMessage("Escape or stay and help all allied ships traverse the channel."); 
        }
        else
        {
            MissionMessage("Excellent! Head to the final checkpoint.");
        } 

        EnableObject(mCheckpointFinal);
        SetCheckpointCurrent(mCheckpointFinal);
        DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        // The AAA guns are marked only after the bunker objective is met, as optional targets.
        TargetIndicatorOn(mSecondaryTargetA);
        TargetIndicatorOn(mSecondaryTargetB);
        TargetIndicatorOn(mSecondaryTargetC);
        TargetIndicatorOn(mSecondaryTargetD);
        TargetIndicatorOn(mSecondaryTargetE);
        TargetIndicatorOn(mSecondaryTargetF); 

		while (!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);

		// Time runs at a multiplier of 1 during the one-second pause before the end sequence.
		SetTimeMultiplier(1);
		yield return new WaitForSeconds(1);

        DisableObject(mCheckpointFinal);

        TargetIndicatorOff(mSecondaryTargetA);
        TargetIndicatorOff(mSecondaryTargetB);
        TargetIndicatorOff(mSecondaryTargetC);
        TargetIndicatorOff(mSecondaryTargetD);
        TargetIndicatorOff(mSecondaryTargetE);
        TargetIndicatorOff(mSecondaryTargetF);

        StartScript(StandardEndOfMissionSequence());
	}

    /// <summary>
    /// A ship loss is checked first; the loss that brings the count to three fails the mission and
    /// returns early, so that event is not also counted as a bunker or gun.
    /// </summary>
    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        if (target == mAlliedShipA)
        {
            FlashWarning("Allied Ship Lost");
            mAlliedShipDestroyed++;
            mAlliedShipA = null; 
        }

        if (target == mAlliedShipB)
        {
            FlashWarning("Allied Ship Lost");
            mAlliedShipDestroyed++;
            mAlliedShipB = null; 
        }

        if (target == mAlliedShipC)
        {
            FlashWarning("Allied Ship Lost");
            mAlliedShipDestroyed++;
            mAlliedShipC = null; 
        }
        
        // Example: three separate losses raise the count to 1, 2, then 3; on the third, the flag
        // makes the fail path run only once.
        if(mAlliedShipDestroyed >= 3 && !mAllAlliedShipsDestroyed)
        {
            mAllAlliedShipsDestroyed = true;
            FlashWarning("All Allied Ships Lost");
            ShipsDestroyedFail();
            return;  
        }

        // Counts past 3 match no case and show nothing; the third bunker sets the flag MainScript
        // waits on and awards star 1.
        if (target.Is(mBunker))
        {
            mBunkersHit++; 
            switch (mBunkersHit)
            {
                case 1:
                    FlashMessage("Artillery Bunker\n1 of 3 Destroyed");
                    break;
                case 2:
                    FlashMessage("Artillery Bunker\n2 of 3 Destroyed");
                    break;
                case 3:
                    FlashMessage("Artillery Bunker\n3 of 3 Destroyed");
                    mAllBunkersDestroyed = true;
                    GotStar1();
                    break;
            }
        } 
        if (target.Is(mAAAGun))
        {
            mAAAGunHit++;
            switch (mAAAGunHit)
            {
                case 1:
                    FlashMessage("AAA Gun\n1 of 6 Destroyed");
                    break;
                case 2:
                    FlashMessage("AAA Gun\n2 of 6 Destroyed");
                    break;
                case 3:
                    FlashMessage("AAA Gun\n3 of 6 Destroyed");
                    break;
                case 4:
                    FlashMessage("AAA Gun\n4 of 6 Destroyed");
                    break;
                case 5:
                    FlashMessage("AAA Gun\n5 of 6 Destroyed");
                    break;
                case 6:
                    FlashMessage("AAA Gun\n6 of 6 Destroyed");
                    mAllAAAGunsDestroyed = true;
                    GotStar4();
                    break;
            }
        }

        // Checked on every destroyed-target event, so it fires on whichever of the last bunker or
        // the last gun falls second.
        if(mAllAAAGunsDestroyed && mAllBunkersDestroyed)
        {
            MissionMessage("All Allied ships are safe. Head to the final checkpoint.");
            StartScript(ShowStar23());  
        }

        // Destroyed guns are nulled so the pair checks below treat them as gone; a null Unity
        // object tests false.
        if (target == mSecondaryTargetA)
        {
            mSecondaryTargetA = null;
        }

        if (target == mSecondaryTargetB)
        {
            mSecondaryTargetB = null;
        }

        if (target == mSecondaryTargetC)
        {
            mSecondaryTargetC = null;
        }

        if (target == mSecondaryTargetD)
        {
            mSecondaryTargetD = null;
        }

        if (target == mSecondaryTargetE)
        {
            mSecondaryTargetE = null;
        }

        if (target == mSecondaryTargetF)
        {
            mSecondaryTargetF = null;
        }

        // Example: whether gun A or gun B falls first, zone A is disabled on the event that
        // removes the second of them.
        if (!mSecondaryTargetA && !mSecondaryTargetB)
        {
            DisableObject(mFlakZoneA);
        }

        if (!mSecondaryTargetC && !mSecondaryTargetD)
        {
            DisableObject(mFlakZoneB);
        }

        if (!mSecondaryTargetE && !mSecondaryTargetF)
        {
            DisableObject(mFlakZoneC);
        }
    }

    /// <summary>
    /// Star 2 is given if at most two ships were lost, and star 3 only if none were lost, each
    /// separated by STAR_AWARD_DELAY. Ship counting then stops and the allied checkpoint is
    /// disabled, so later arrivals no longer count.
    /// </summary>
    public IEnumerator ShowStar23()
    {
        if(mAlliedShipDestroyed <= 2)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY); 
            GotStar2(); 
        }

        if(mAlliedShipDestroyed == 0)
        {
            GotStar3(); 
            yield return new WaitForSeconds(STAR_AWARD_DELAY);  
        }

        mEndShipSearch = true;
        DisableObject(mAlliedCheckpoint); 
    }

    /// <summary>
    /// A ship counts only while counting is open, and destroyed ships are nulled so they can never
    /// match. The star checks run after every trigger event, and their flags make each award happen
    /// once.
    /// </summary>
    public override void HandleTriggerEnter(GameObject trigger, GameObject obj)
    {
        base.HandleTriggerEnter(trigger, obj);

        if(trigger == mAlliedCheckpoint)
        {
            if(obj == mAlliedShipA || obj == mAlliedShipB || obj == mAlliedShipC)
            {
                if(!mEndShipSearch)
                {
                    mAlliedShipRescued++;
                    FlashMessage("Ship Reached Checkpoint");  
                }
            }
        }

        // The first ship through the allied checkpoint earns star 2.
        if(mAlliedShipRescued == 1 && !m1stAlliedShipRescued)
        {
            m1stAlliedShipRescued = true;
            GotStar2(); 
        }

        // The third arrival earns star 3 and closes ship counting; the message depends on whether
        // the AAA guns are already gone.
        if(mAlliedShipRescued == 3 && !m3AlliedShipsRescued)
        {
            m3AlliedShipsRescued = true;
            mEndShipSearch = true; 
            DisableObject(mAlliedCheckpoint); 
            GotStar3(); 

            if(!mAllAAAGunsDestroyed)
            {
                MissionMessage("Destroy the AAA guns or head to the final checkpoint!"); 
            }

            if(mAllAAAGunsDestroyed)
            {
                MissionMessage("Excellent! Head to the final checkpoint.");
            }
        }
    }

    /// <summary>
    /// Only the final checkpoint matters here; its flag releases the last wait in MainScript.
    /// </summary>
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
            mFinalCheckpointHit = true;
		}
	}
}
