using UnityEngine;
using System.Collections;

// Free flight: no objectives and no clock to beat. The player flies until he pauses and leaves;
// a crash, being shot down or leaving the legal area ends the flight with the free-flight
// failure states.
public class MissionFreeFlight : MissionBase
{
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
		ActivateCamera("CamPlayer");

		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();

		ShowClock();
		StartStopwatch();
	}

	//------------------------------------
	public override void HandlePlayerCrashed(GameObject other)
	{
		ActivateMenuFailed(MenuFail.FAIL_STATE.FF_CRASHED);
	}

	public override void HandlePlayerDamaged(float damage)
	{
		if (damage <= 0f)
		{
			ActivateMenuFailed(MenuFail.FAIL_STATE.FF_HEALTHZERO);
		}
	}

	public override void HandlePlayerExitZone(GameObject player, GameObject zone)
	{
		if (zone.name == "LegalArea")
		{
			ActivateMenuFailed(MenuFail.FAIL_STATE.FF_OUTOFBOUNDS);
			mGame.PlayerAircraft.SelfDestruct();
			return;
		}

		base.HandlePlayerExitZone(player, zone);
	}

} // MissionFreeFlight
