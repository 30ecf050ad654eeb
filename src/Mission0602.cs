/*
 * Runs a strike mission against fifteen observation towers. StartRestart hides the final
 * checkpoint and zeroes the tower count. MainScript marks the towers, runs the intro, and waits
 * until five are destroyed before it unlocks the final checkpoint and awards star 1, then waits
 * for the player to reach that checkpoint. HandleTargetDestroyed counts towers by classification,
 * gives star 2 at ten, and at fifteen starts ShowStar34 for the time and aircraft stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Mission0602.cs
/// 
/// Mission script class for Mission 0602 (Mission 6, Level 2) of Carrier Glide.
/// </summary>
public class Mission0602 : MissionBase 
{
	/// <summary>
	/// The fifteen towers are referenced only to add indicators and pointers; their destruction is
	/// counted through the GROUP1 classification.
	/// </summary>
	[Header("Mission Objects")]
	public GameObject mPrimaryTarget01;
	public GameObject mPrimaryTarget02;
	public GameObject mPrimaryTarget03;
	public GameObject mPrimaryTarget04;  
	public GameObject mPrimaryTarget05;
	public GameObject mPrimaryTarget06;
	public GameObject mPrimaryTarget07;
	public GameObject mPrimaryTarget08;
	public GameObject mPrimaryTarget09;
	public GameObject mPrimaryTarget10; 
	public GameObject mPrimaryTarget11;
	public GameObject mPrimaryTarget12;
	public GameObject mPrimaryTarget13;
	public GameObject mPrimaryTarget14;
	public GameObject mPrimaryTarget15;  

	public GameObject mCheckpointFinal; 

	/// <summary>
	/// Set by HandlePlayerHitCheckpoint and polled by MainScript's last wait.
	/// </summary>
	private bool mFinalCheckpointHit;
	private int mNumTowersDestroyed;

	/// <summary>
	/// target.Is checks destroyed objects against GROUP1 to decide whether they are towers.
	/// </summary>
	private const Classify.C mEnemyTower = Classify.C.GROUP1; 

	public Mission0602() 
	{
	}

	public override void StartRestart()
	{
		base.StartRestart();

		mFinalCheckpointHit = false;
		// The final checkpoint stays hidden until five towers are destroyed.
		DisableObject(mCheckpointFinal);

		mNumTowersDestroyed = 0; 
	} 
	
	public override IEnumerator MainScript() 
	{ 
		while (!MissionReady) 
		{
			yield return null;
		}
		ActivateCamera("CamPreMission");

		TargetIndicatorAuto(mPrimaryTarget01);
        TargetIndicatorAuto(mPrimaryTarget02);
        TargetIndicatorAuto(mPrimaryTarget03);
        TargetIndicatorAuto(mPrimaryTarget04);
        TargetIndicatorAuto(mPrimaryTarget05);
        TargetIndicatorAuto(mPrimaryTarget06);
        TargetIndicatorAuto(mPrimaryTarget07);
        TargetIndicatorAuto(mPrimaryTarget08);
        TargetIndicatorAuto(mPrimaryTarget09);
        TargetIndicatorAuto(mPrimaryTarget10); 
        TargetIndicatorAuto(mPrimaryTarget11);
        TargetIndicatorAuto(mPrimaryTarget12);
        TargetIndicatorAuto(mPrimaryTarget13);
        TargetIndicatorAuto(mPrimaryTarget14);
        TargetIndicatorAuto(mPrimaryTarget15); 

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

        MissionMessage("This area is only lightly defended.");
        yield return new WaitForSeconds(6);

        MissionMessage("Destroy the lookout towers to give us the advantage.");

        DirectionPointerAdd(mPrimaryTarget01, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget02, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget03, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget04, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget05, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget06, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget07, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget08, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget09, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget10, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget11, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget12, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget13, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget14, CLR_ENEMY);
        DirectionPointerAdd(mPrimaryTarget15, CLR_ENEMY);

        // The count only increases, so if five towers fall during the intro messages, this loop
        // passes on its first check.
        while (mNumTowersDestroyed < 5)
		{
			yield return null;
		}

        EnableObject(mCheckpointFinal);
        SetCheckpointCurrent(mCheckpointFinal);
        // The checkpoint pointer is added alongside the tower pointers, so the remaining towers
        // stay marked.
        DirectionPointerAdd(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        GotStar1();
        yield return new WaitForSeconds(STAR_AWARD_DELAY);   

        MissionMessage("Destroying more towers will tip the scales for our beach assault!");
        yield return new WaitForSeconds(6);  

        MissionMessage("Destroy more targets or fly to the final checkpoint.");

        // The player can keep destroying towers during this wait, and the handler keeps counting
        // them.
        while (!mFinalCheckpointHit)
		{
			yield return null;
		}

		// Pointers are cleared and the timer stopped as soon as the checkpoint is reached.
		DirectionPointerClear();
		EnablePlayAreaTests(false);
		StopTimer();

		// Time runs at a multiplier of 1 during the one-second pause before the end sequence.
		SetTimeMultiplier(1);
		yield return new WaitForSeconds(1);

        DisableObject(mCheckpointFinal);

        StartScript(StandardEndOfMissionSequence());
	}

    /// <summary>
    /// Each tower destroyed raises the count and flashes progress; counts above 15 match no case.
    /// </summary>
    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        if (target.Is(mEnemyTower))
        {
            mNumTowersDestroyed++; 

            switch (mNumTowersDestroyed)
            {
                case 1:
                    FlashMessage("Observation Tower\n1 of 15 Destroyed");
                    break;
                case 2:
                    FlashMessage("Observation Tower\n2 of 15 Destroyed");
                    break;
                case 3:
                    FlashMessage("Observation Tower\n3 of 15 Destroyed");
                    break;
                case 4:
                    FlashMessage("Observation Tower\n4 of 15 Destroyed");
                    break;
                case 5:
                    FlashMessage("Observation Tower\n5 of 15 Destroyed");
                    break;
                case 6:
                    FlashMessage("Observation Tower\n6 of 15 Destroyed");
                    break;
                case 7:
                    FlashMessage("Observation Tower\n7 of 15 Destroyed");
                    break;
                case 8:
                    FlashMessage("Observation Tower\n8 of 15 Destroyed");
                    break;
                case 9:
                    FlashMessage("Observation Tower\n9 of 15 Destroyed");
                    break;
                case 10:
                    FlashMessage("Observation Tower\n10 of 15 Destroyed");
                    // Star 2 comes at ten towers, while star 1 is given by MainScript at five.
                    GotStar2();  
                    break;
                case 11:
                    FlashMessage("Observation Tower\n11 of 15 Destroyed");
                    break;
                case 12:
                    FlashMessage("Observation Tower\n12 of 15 Destroyed");
                    break;
                case 13:
                    FlashMessage("Observation Tower\n13 of 15 Destroyed");
                    break;
                case 14:
                    FlashMessage("Observation Tower\n14 of 15 Destroyed"); 
                    break;
                case 15:
                    FlashMessage("Observation Tower\n15 of 15 Destroyed");  
                    // Runs as a separate coroutine because the star 4 award waits
                    // STAR_AWARD_DELAY.
                    StartScript(ShowStar34()); 
                    break;
            }
        }
    }

    /// <summary>
    /// Awards star 3 if all towers fell within 240 of mission elapsed time, and star 4 if the
    /// player flies the premium Dauntless. The two checks are independent, so both, either or
    /// neither may be awarded.
    /// </summary>
    public IEnumerator ShowStar34()
    {
        if(GetMissionElapsedTime() <= 240f)
        {
            FlashMessage("All Towers Destroyed\nExcellent Time!");
            GotStar3(); 
        }

        if(PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS_PREMIUM)
        {
            // The delay applies only when star 4 is awarded, keeping it apart from the earlier
            // award.
            yield return new WaitForSeconds(STAR_AWARD_DELAY);  
            GotStar4(); 
        }

        MissionMessage("All towers are destroyed! Fly to the final checkpoint.");
    }

    /// <summary>
    /// Only the final checkpoint matters here; its flag releases MainScript's last wait.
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
