/*
 * Scripts a strike mission: three primary targets (A1, B1, C1) are revealed one at a time, and
 * each waits for the one before it to be destroyed. Once all three are down, the final checkpoint
 * opens and eight secondary targets are marked. HandleTargetDestroyed turns destruction events
 * into flags and counters, and MainScript polls those flags. Star 1 is for the primaries and star
 * 2 for a course time of 90 or less. Star 3 is for the stray balloon, and star 4 is for destroying
 * all 11 primary and secondary targets.
 */
using System.Collections;
using UnityEngine;

public class Mission0105:MissionBase
{
	[Header("Primary Targets")]
	public GameObject mTargetA1;
	public GameObject mTargetB1;
	public GameObject mTargetC1;
	[Header("Secondary Targets")]
	public GameObject mStrayBalloon;
	public GameObject mTargetA2;
	public GameObject mTargetA3;
	public GameObject mTargetB2;
	public GameObject mTargetB3;
	public GameObject mTargetB4;
	public GameObject mTargetC2;
	public GameObject mTargetC3;
	public GameObject mTargetC4;
	[Header("Mission Objects")]
	public GameObject mCheckpointFinal;

	/// <summary>
	/// Each flag is set by HandleTargetDestroyed, and MainScript waits on them in order A, B, C.
	/// </summary>
	private bool mTargetAHit;
	private bool mTargetBHit;
	private bool mTargetCHit;
	private bool mFinalCheckpointHit;
	/// <summary>
	/// Counters for primaries (out of 3) and secondaries (out of 8). Their sum is compared with 11
	/// to award star 4.
	/// </summary>
	private int mTargetsHit;
	private int mSecondaryTargetsHit;

	//==========================================
	public override void StartRestart()
	{
		base.StartRestart();
		mTargetAHit=false;
		mTargetBHit=false;
		mTargetCHit=false;
		mFinalCheckpointHit=false;
		DisableObject(mCheckpointFinal);
		mTargetsHit=0;
		mSecondaryTargetsHit=0;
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

		// Only the current primary gets an indicator and the pointer. The next one is revealed
		// after this flag is set.
		TargetIndicatorOn(mTargetA1);
		DirectionPointerSet(mTargetA1,CLR_PRIMARY);
		MissionMessage("Destroy the indicated target in each group of wooden structures.");
		while(!mTargetAHit)
		{
			yield return null;
		}
		MissionMessage("Nice Work! Proceed over the next ridgeline and clear any marked targets.");
		TargetIndicatorOn(mTargetB1);
		DirectionPointerSet(mTargetB1,CLR_PRIMARY);

		while(!mTargetBHit)
		{
			yield return null;
		}

		MissionMessage("Now throttle up and make your way to the final target. Good luck.");
		TargetIndicatorOn(mTargetC1);
		DirectionPointerSet(mTargetC1,CLR_PRIMARY);

		while(!mTargetCHit)
		{
			yield return null;
		}

		MissionMessage("Now head out to the final checkpoint.");
		EnableObject(mCheckpointFinal);
		SetCheckpointCurrent(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal,CLR_FINAL_CHECKPOINT,FINAL_CHECKPOINT_OFFSET);

		// Secondary indicators appear only after the primaries are done. A secondary destroyed
		// earlier still counts, because HandleTargetDestroyed matches it at any time.
		TargetIndicatorOn(mTargetA2);
		TargetIndicatorOn(mTargetA3);
		TargetIndicatorOn(mTargetB2);
		TargetIndicatorOn(mTargetB3);
		TargetIndicatorOn(mTargetB4);
		TargetIndicatorOn(mTargetC2);
		TargetIndicatorOn(mTargetC3);
		TargetIndicatorOn(mTargetC4);
		// Star 1 is awarded here because all three primary flags are set by this point.
		GotStar1();

		while(!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);
		float courseTime=StopTimer();
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);
		DisableObject(mCheckpointFinal);

		// For example, 89.5 earns star 2 and 90.1 does not.
		if(courseTime <= 90f)
		{
			GotStar2();
		}

		StartScript(StandardEndOfMissionSequence());
	}

	//==========================================
	public override void HandleTargetDestroyed(GameObject target,GameObject owner,ProjectileBase.TYPE projectileType)
	{
		// Each primary sets its wait flag, clears its field and updates the primary count, which
		// drives the on-screen tally.
		if(target==mTargetA1)
		{
			mTargetAHit=true;
			mTargetA1=null;
			PrimaryDestroyed();
		}
		if(target==mTargetB1)
		{
			mTargetBHit=true;
			mTargetB1=null;
			PrimaryDestroyed();
		}
		if(target==mTargetC1)
		{
			mTargetCHit=true;
			mTargetC1=null;
			PrimaryDestroyed();
		}
		// Destroying the balloon is optional and earns star 3.
		if(target==mStrayBalloon)
		{
			GotStar3();
			FlashMessage("Stray Balloon Destroyed");
			mStrayBalloon=null;
		}
		if(target==mTargetA2)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetA3)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetB2)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetB3)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetB4)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetC2)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetC3)
		{
			SecondaryDestroyed();
		}
		if(target==mTargetC4)
		{
			SecondaryDestroyed();
		}

		// The sum is checked after every destruction event, so star 4 is awarded on the hit that
		// brings 3 primaries plus 8 secondaries to 11.
		if(mTargetsHit+mSecondaryTargetsHit==11)
		{
			GotStar4();
		}
	}

	//==========================================
	void PrimaryDestroyed()
	{
		// Each call adds one and shows the matching "n of 3" message. Counts above 3 match no
		// case.
		mTargetsHit++;
		switch(mTargetsHit)
		{
			case 1:{FlashMessage("Primary Target\n1 of 3 Destroyed");}break;
			case 2:{FlashMessage("Primary Target\n2 of 3 Destroyed");}break;
			case 3:{FlashMessage("Primary Target\n3 of 3 Destroyed");}break;
		}
	}

	//==========================================
	void SecondaryDestroyed()
	{
		// Each call adds one and shows "n of 8". Any count above 8 shows nothing.
		mSecondaryTargetsHit++;
		switch(mSecondaryTargetsHit)
		{
			case 1:{FlashMessage("Secondary Target\n1 of 8 Destroyed");}break;
			case 2:{FlashMessage("Secondary Target\n2 of 8 Destroyed");}break;
			case 3:{FlashMessage("Secondary Target\n3 of 8 Destroyed");}break;
			case 4:{FlashMessage("Secondary Target\n4 of 8 Destroyed");}break;
			case 5:{FlashMessage("Secondary Target\n5 of 8 Destroyed");}break;
			case 6:{FlashMessage("Secondary Target\n6 of 8 Destroyed");}break;
			case 7:{FlashMessage("Secondary Target\n7 of 8 Destroyed");}break;
			case 8:{FlashMessage("Secondary Target\n8 of 8 Destroyed");}break;
		}
	}

	//==========================================
	public override void HandlePlayerHitCheckpoint(GameObject player,GameObject checkpoint,bool hitCenter,bool hitOrient)
	{
		// Only the final checkpoint matters here. Setting the flag releases MainScript's last
		// wait.
		if(checkpoint==mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit=true;
		}
	}
}
