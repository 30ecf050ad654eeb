/*
 * Runs a free-flight checkpoint course of six numbered checkpoints plus a final one, driven by a
 * coroutine that waits on flags set by the hit callback. Each stage demotes the previous
 * checkpoint to normal, marks the next as current and moves the direction pointer to it. Two help
 * prompts about doubled time appear during the D and E stages. The final checkpoint and
 * mPlaneTakeoff are hidden by StartRestart and shown only after F is passed. Stars come from
 * finishing, from the stopwatch time and from entering the tower zone once.
 */
using UnityEngine;
using System.Collections;

public class Mission0102 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject mCheckpointA;
	public GameObject mCheckpointB;
	public GameObject mCheckpointC;
	public GameObject mCheckpointD;
	public GameObject mCheckpointE;
	public GameObject mCheckpointF;
	public GameObject mCheckpointFinal;
	
	public GameObject mBuzzTowerTrigger;
	/// <summary>
	/// Kept disabled from restart until the route reaches the final checkpoint, when it is enabled
	/// alongside it.
	/// </summary>
	public GameObject mPlaneTakeoff;
	
	//-------------------------------
	bool mCheckpointAHit;
	bool mCheckpointBHit;
	bool mCheckpointCHit;
	bool mCheckpointDHit;
	bool mCheckpointEHit;
	bool mCheckpointFHit;
	bool mFinalCheckpointHit;
	bool mBuzzedTower;
	
	//-------------------------------
	public override void StartRestart()
	{
		// The base reset runs before the flags and checkpoint states are restored, so A starts as
		// current and B to F as normal.
		base.StartRestart();
		
		mCheckpointAHit = false;
		mCheckpointBHit = false;
		mCheckpointCHit = false;
		mCheckpointDHit = false;
		mCheckpointEHit = false;
		mCheckpointFHit = false;
		mFinalCheckpointHit = false;
		mBuzzedTower = false;
	
		SetCheckpointCurrent(mCheckpointA);
		SetCheckpointNormal(mCheckpointB);
		SetCheckpointNormal(mCheckpointC);
		SetCheckpointNormal(mCheckpointD);
		SetCheckpointNormal(mCheckpointE);
		SetCheckpointNormal(mCheckpointF);
		
		// Both objects stay disabled until MainScript reaches the final leg.
		DisableObject(mCheckpointFinal);
		DisableObject(mPlaneTakeoff);
	}
	
	//-------------------------------
	//------------------------------------
	public override IEnumerator MainScript()
	{
		// loop while not ready to run mission yet
		while (!MissionReady)
		{
			yield return null;
		}
		
		// mission ready - put it in the intro camera
		ActivateCamera("CamPreMission");
		
		// could hit more tutorials for this mission
		yield return WaitForTapOrTime(10);

		// start the mission for real after this point
		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");

		// The pointer is aimed at A before input and physics are enabled, so it is already showing
		// when control is handed over.
		DirectionPointerSet(mCheckpointA, CLR_CHECKPOINT);

		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		
		ShowClock();
		StartStopwatch();

		MissionMessage("Fly the checkpoint route and get a feel for your aircraft.");
		yield return new WaitForSeconds(6);
		
		MissionMessage("Fly to the first checkpoint.");
		//----- wait for checkpoint A hit
		while (!mCheckpointAHit)
		{
			yield return null;
		}
		
		// Because the hit flags are set regardless of order, any checkpoint already flown through
		// makes its later wait loop finish immediately.
		SetCheckpointNormal(mCheckpointA);
		SetCheckpointCurrent(mCheckpointB);
		DirectionPointerSet(mCheckpointB, CLR_CHECKPOINT);
		
		MissionMessage("Fly to the second checkpoint.");
		//----- wait for checkpoint B hit
		while (!mCheckpointBHit)
		{
			yield return null;
		}
	
		SetCheckpointNormal(mCheckpointB);
		SetCheckpointCurrent(mCheckpointC);
		DirectionPointerSet(mCheckpointC, CLR_CHECKPOINT);
		
		MissionMessage("Fly to the third checkpoint.");
		//----- wait for checkpoint C hit
		while (!mCheckpointCHit)
		{
			yield return null;
		}
		
		SetCheckpointNormal(mCheckpointC);
		SetCheckpointCurrent(mCheckpointD);
		DirectionPointerSet(mCheckpointD, CLR_CHECKPOINT);
		
		MissionMessage("Fly to the fourth checkpoint.");
		yield return new WaitForSeconds(4);
		
		// This help runs during a 4 plus 3 second delay before the D wait loop, and a D hit during
		// that time is still caught by the flag.
		Show2XTimeHelp(true);
		yield return new WaitForSeconds(3);
		Show2XTimeHelp(false);
		
		//----- wait for checkpoint D hit
		while (!mCheckpointDHit)
		{
			yield return null;
		}
		
		SetCheckpointNormal(mCheckpointD);
		SetCheckpointCurrent(mCheckpointE);
		DirectionPointerSet(mCheckpointE, CLR_CHECKPOINT);
		
		MissionMessage("Fly to the fifth checkpoint.");
		yield return new WaitForSeconds(4);
		
		Show2XDisableHelp(true);
		yield return new WaitForSeconds(3);
		Show2XDisableHelp(false);
		
		//----- wait for checkpoint E hit
		while (!mCheckpointEHit)
		{
			yield return null;
		}
		
		SetCheckpointNormal(mCheckpointE);
		SetCheckpointCurrent(mCheckpointF);
		DirectionPointerSet(mCheckpointF, CLR_CHECKPOINT);
		
		MissionMessage("Fly to the sixth checkpoint.");
		//----- wait for checkpoint F hit
		while (!mCheckpointFHit)
		{
			yield return null;
		}
		
		SetCheckpointNormal(mCheckpointF);
		// The final checkpoint is marked current and pointed at here, and is then made visible a
		// few lines below.
		SetCheckpointCurrent(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

		MissionMessage("Fly to the final checkpoint.");
		EnableObject(mCheckpointFinal);
		EnableObject(mPlaneTakeoff);
		
		//----- wait for final checkpoint hit
		while (!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);

		// The stopwatch started when control was handed over, so the time covers the whole route.
		float courseTime = StopTimer();
		
		SetTimeMultiplier(1);
		
		yield return new WaitForSeconds(1);
		
		DisableObject(mCheckpointFinal);
	
		//----- handle star awards
		GotStar1();
		
		// Thresholds are checked separately: 100 seconds earns star 2 only, while 60 earns star 4
		// and then star 2, each after an award delay.
		if (courseTime <= 75) 
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar4();
		}

		if (courseTime <= 110)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar2();
		}
		
		StartScript(StandardEndOfMissionSequence());
	}
	
	//------------------------------------
	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		// Only flashes a message and sets the matching flag; a checkpoint that matches none of
		// these fields is ignored.
		if (checkpoint == mCheckpointA)
		{
			FlashMessage("Checkpoint!");
			mCheckpointAHit = true;
		}
		
		if (checkpoint == mCheckpointB)
		{
			FlashMessage("Checkpoint!");
			mCheckpointBHit = true;
		}

		if (checkpoint == mCheckpointC)
		{
			FlashMessage("Checkpoint!");
			mCheckpointCHit = true;
		}
		
		if (checkpoint == mCheckpointD)
		{
			FlashMessage("Checkpoint!");
			mCheckpointDHit = true;
		}
		
		if (checkpoint == mCheckpointE)
		{
			FlashMessage("Checkpoint!");
			mCheckpointEHit = true;
		}
		
		if (checkpoint == mCheckpointF)
		{
			FlashMessage("Checkpoint!");
			mCheckpointFHit = true;
		}
		
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit = true;
		}
	}
	
	//--------------------------------------------
	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);
		
		// The flag limits the tower award to one per run.
		if (!mBuzzedTower && zone == mBuzzTowerTrigger)
		{
		   	mBuzzedTower = true;
		   	GotStar3();
			FlashMessage("Buzzed the Tower!");
		}
	
	} // HandlePlayerEnterZone
	
} // Mission0102
