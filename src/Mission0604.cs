/*
 * Runs a convoy-attack mission. A coroutine script takes the player from the intro camera through
 * takeoff and the tanker objective to a carrier landing. Event handlers count destroyed targets
 * and set flags that the script polls each frame. HandleTargetDestroyed sets
 * m2PrimaryOilTankersDestroyed, which lets the script show the landing aids, and the zone handlers
 * keep mInLandingZone current for the landing check. StartRestart resets the counters and
 * milestone flags so a restarted mission counts from zero.
 */
using UnityEngine;
using System.Collections;

public class Mission0604 : MissionBase 
{
	[Header("Mission Objects")]
	public GameObject				mLandingZone;
	public GameObject				mLandingGlideslope;
	public GameObject				mOilTankerA;
	public GameObject				mOilTankerB;
	public GameObject				mOilTankerC;
	public GameObject				mOilTankerD;
	public GameObject				mSecondaryTargetA;
	public GameObject				mSecondaryTargetB;
	public GameObject				mSecondaryTargetC;
	public GameObject				mSecondaryTargetD;
	public GameObject				mSecondaryTargetE;

	/// <summary>
	/// Destroyed objects are sorted by these classification groups: group 1 counts as an oil tanker
	/// and group 2 as a support ship.
	/// </summary>
	private const Classify.C		mOilTankerTarget 				= Classify.C.GROUP1;
	private const Classify.C		mSecondaryTarget				= Classify.C.GROUP2;

	private bool					mInLandingZone;
	/// <summary>
	/// Set by the second tanker kill. MainScript waits on it before offering the landing zone.
	/// </summary>
	private bool					m2PrimaryOilTankersDestroyed;
	private bool					mAllOilTankersDestroyed;
	private bool					mAllSecondaryTargetsDestroyed;

	private int						mOilTankerDestroyed;
	private int						mSecondaryTargetDestroyed;



	public override void StartRestart()
	{
		base.StartRestart();

		m2PrimaryOilTankersDestroyed 		= false;
		mAllOilTankersDestroyed				= false;
		mAllSecondaryTargetsDestroyed		= false;

		// The glideslope stays hidden until two tankers are down, when MainScript enables it
		// again.
		DisableObject(mLandingGlideslope);

		mOilTankerDestroyed					= 0;
		mSecondaryTargetDestroyed			= 0;
	}



	public override IEnumerator MainScript()
	{
		// Wait for mission to be ready
		
		while (MissionReady == false)
		{
			yield return null;
		}


		// Main camera intro to location

		ActivateCamera("CamPreMission");
		TargetIndicatorOn(mOilTankerA);
		yield return WaitForTapOrTime(10f);

		// Start game by giving control to player

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		SetMissionPhase(MissionBase.PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		TargetIndicatorOn(mOilTankerA);
		TargetIndicatorOn(mOilTankerB);
		TargetIndicatorOn(mOilTankerC);
		TargetIndicatorOn(mOilTankerD);


		// Timed messages as game progresses and player achieves objectives

		MissionMessage("This will be a dangerous mission.");
		yield return new WaitForSeconds(6f);

		MissionMessage("An enemy supply convoy is passing through the channel.");
		yield return new WaitForSeconds(6f);

		MissionMessage("These supplies must not make it to their destination!");
		yield return new WaitForSeconds(6f);

		MissionMessage("Destroy any oil tankers and support ships you find.");


		// Wait for airborne

		while (GetAgl() < 45f)
		{
			yield return null;
		}
		
		FlashMessage("Airborne!");


		// Point out primary targets

		DirectionPointerAdd(mOilTankerA, CLR_ENEMY);
		DirectionPointerAdd(mOilTankerB, CLR_ENEMY);
		DirectionPointerAdd(mOilTankerC, CLR_ENEMY);
		DirectionPointerAdd(mOilTankerD, CLR_ENEMY);
		

		// Wait for player to complete objectives

		while (m2PrimaryOilTankersDestroyed == false)
		{
			yield return null;
		}

		// Reached once two of the four tankers are destroyed. The remaining tankers and the five
		// support ships are optional and only feed the star awards.
		EnableObject(mLandingGlideslope);

		DirectionPointerAdd(mLandingZone, CLR_FRIEND);

		MissionMessage("Take out any remaining support ships or return to the carrier.");

		TargetIndicatorOn(mSecondaryTargetA);
		TargetIndicatorOn(mSecondaryTargetB);
		TargetIndicatorOn(mSecondaryTargetC);
		TargetIndicatorOn(mSecondaryTargetD);
		TargetIndicatorOn(mSecondaryTargetE);


		// mInLandingZone is kept by the enter and exit handlers below, and LandedInZone is given
		// its current value each frame until it reports a landing.
		while (LandedInZone(mInLandingZone) == false)
		{
			yield return null;
		}


		// Post mission

		DirectionPointerClear();
		EnablePlayAreaTests(false);
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);

		StartScript(StandardEndOfMissionSequence());
	}



	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{
		// Captured before any counting so the convoy message below fires only on the call that
		// completes both sets. For example, the fifth ship sinking after all four tankers gives
		// false here and true after the counts.
		bool convoyAlreadyDestroyed = mAllOilTankersDestroyed && mAllSecondaryTargetsDestroyed;


		if (target.Is(mOilTankerTarget))
		{
			mOilTankerDestroyed++;

			// Counts past four match no case, so nothing more happens. The second kill grants star
			// 1 and unlocks the landing, and the fourth grants star 3.
			switch (mOilTankerDestroyed)
			{
			case 1:
				FlashMessage("Oil Tanker\n1 of 4 Destroyed");
				break;
			
			case 2:
				FlashMessage("Oil Tanker\n2 of 4 Destroyed");
				GotStar1();
				m2PrimaryOilTankersDestroyed = true;
				break;
			
			case 3:
				FlashMessage("Oil Tanker\n3 of 4 Destroyed");
				break;
			
			case 4:
				FlashMessage("Oil Tanker\n4 of 4 Destroyed");
				GotStar3();
				mAllOilTankersDestroyed = true;
				break;
			}
		}


		if (target.Is(mSecondaryTarget))
		{
			mSecondaryTargetDestroyed++;

			switch (mSecondaryTargetDestroyed)
			{
			case 1:
				FlashMessage("Support Ship\n1 of 5 Destroyed");
				break;
			
			case 2:
				FlashMessage("Support Ship\n2 of 5 Destroyed");
				break;
			
			case 3:
				FlashMessage("Support Ship\n3 of 5 Destroyed");
				break;
			
			case 4:
				FlashMessage("Support Ship\n4 of 5 Destroyed");
				break;
			
			case 5:
				FlashMessage("Support Ship\n5 of 5 Destroyed");
				// Star 2, and star 4 for the premium aircraft, are given in a coroutine because
				// there is a delay between the awards that this handler cannot wait through.
				StartScript(ShowStars());
				mAllSecondaryTargetsDestroyed = true;
				break;
			}
		}


		if (!convoyAlreadyDestroyed && mAllOilTankersDestroyed && mAllSecondaryTargetsDestroyed)
		{
			MissionMessage("Enemy convoy destroyed! Return to the carrier.");
		}
	}



	public IEnumerator ShowStars()
	{
		GotStar2();

		yield return new WaitForSeconds(STAR_AWARD_DELAY);

		// Star 4 is given only when the player flies this premium aircraft. It comes after the
		// delay so the two awards show one after the other.
		if (PlayerAircraftType() == PurchasablesInfo.ITEMS.WILDCAT_PREMIUM)
		{
			GotStar4();
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
		}
	}



	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);

		if (zone == mLandingZone)
		{
			mInLandingZone = true;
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
