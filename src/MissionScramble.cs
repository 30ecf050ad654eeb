using UnityEngine;
using System.Collections;

// Scramble mission: a timed run against the scene's targets. The targets respawn and score their
// points (PrepMission allows both for scramble missions), hits in quick succession chain and
// multiply the points, and when the clock runs out the results menu banks them as silver.
public class MissionScramble : MissionBase
{
	[Header ("Scramble")]
	public int mTimeLimit = 180;
	public int mChainTime = 5;
	public int mChainTimeReduction = 1;
	public float mChainMultiplierStep = 0.5f;

	//------------------------------------
	public override IEnumerator MainScript()
	{
		// loop while not ready to run mission yet
		while (!MissionReady)
		{
			yield return null;
		}

		ActivateCamera("CamPreMission");
		yield return WaitForTapOrTime(10);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ShowScrambleHud();
		ActivateCamera("CamPlayer");

		// StartRestart zeroes the chain settings, so they are set here, after it.
		SetChainTimeInterval(mChainTime);
		SetChainTimeReduction(mChainTimeReduction);
		SetChainMultiplierInterval(mChainMultiplierStep);

		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();

		ShowClock();
		StartCountdownTimer(mTimeLimit);

		MissionMessage("Destroy as many targets as you can before time runs out.");
	}

	//------------------------------------
	public override void HandleTimerExpired()
	{
		if (mPhase != PHASE.RUNNING)
		{
			return;
		}

		SetMissionPhase(PHASE.POST);
		EnablePlayAreaTests(false);
		FlashMessage("Time's up!");
		EnablePlayerInput(false);
		ActivateCamera("CamPostMission");

		WaitAndShowScrambleResults(STAR_AWARD_DELAY);
	}

} // MissionScramble
