/*
 * Runs a strike mission against three enemy airfields, followed by a carrier landing.
 * HandleTargetDestroyed sorts each destroyed object by classification group. AAA sites and planes
 * go to their own counters for stars 2 and 3, and runway hits are counted per airfield until that
 * airfield is disabled. When mAirfieldsDisabled reaches three, mAllAirfieldsDisabled releases
 * MainScript from its wait, and it then sends the player to the landing zone tracked by the zone
 * handlers. StartRestart zeroes every counter and milestone flag so a restart begins fresh.
 */
using UnityEngine;
using System.Collections;

public class Mission0702 : MissionBase 
{
	[Header("Mission Objects")]
	public GameObject				mWaypointGroup;
	public GameObject				mLandingZone;
	public GameObject				LandingGlideslope;
	public GameObject				mEnemyAirfieldA;
	public GameObject				mEnemyAirfieldB;
	public GameObject				mEnemyAirfieldC;

	private const Classify.C		mAirfieldA						= Classify.C.GROUP1;
	private const Classify.C		mAirfieldB						= Classify.C.GROUP2;
	/// <summary>
	/// Airfield C uses group 5, leaving groups 3 and 4 for AAA sites and planes.
	/// </summary>
	private const Classify.C		mAirfieldC						= Classify.C.GROUP5;
	private const Classify.C		mAAASites						= Classify.C.GROUP3;
	private const Classify.C		mPlaneTargets					= Classify.C.GROUP4;
	private const int				AAA_QUOTA						= 6;
	private const int				BOMBER_QUOTA					= 20;

	private bool					mInLandingZone;
	/// <summary>
	/// Milestone flags that let each 1, 2 and 3 of 3 message fire once, even though the checks run
	/// on every destroyed target.
	/// </summary>
	private bool					m1AirfieldDestroyed;
	private bool					m2AirfieldsDestroyed;
	private bool					m3AirfieldsDestroyed;
	private bool					mAllAirfieldsDisabled;

	private int						mAAADestroyed;
	private int						mAirfieldAHit;
	private int						mAirfieldBHit;
	private int						mAirfieldCHit;
	private int						mAirfieldsDisabled;
	private int						mBombersDestroyed;


	public override void StartRestart()
	{
		base.StartRestart();

		// The waypoint group guides the approach and is hidden by the first runway hit on any
		// airfield.
		EnableObject(mWaypointGroup);
		DisableObject(LandingGlideslope);

		m1AirfieldDestroyed			= false;
		m2AirfieldsDestroyed		= false;
		m3AirfieldsDestroyed		= false;
		mAllAirfieldsDisabled		= false;
		mAirfieldAHit 				= 0;
		mAirfieldBHit 				= 0;
		mAirfieldCHit 				= 0;
		mAirfieldsDisabled 			= 0;
		mAAADestroyed 				= 0;
		mBombersDestroyed 			= 0;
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


		// Timed messages as game progresses and player achieves objectives

		MissionMessage("We must prevent the enemy from launching their bombers.");
		yield return new WaitForSeconds(6f);

		MissionMessage("Head to the airfields and disable the runways.");
		yield return new WaitForSeconds(6f);


		// Wait for airborne

		while (GetAgl() < 45f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		FlashMessage("Airborne!");
		yield return new WaitForSeconds(2f);

		// Show waypoints

		DirectionPointerAdd(mEnemyAirfieldA, CLR_PRIMARY);
		DirectionPointerAdd(mEnemyAirfieldB, CLR_PRIMARY);
		DirectionPointerAdd(mEnemyAirfieldC, CLR_PRIMARY);
		TargetIndicatorOn(mEnemyAirfieldA);
		TargetIndicatorOn(mEnemyAirfieldB);
		TargetIndicatorOn(mEnemyAirfieldC);

		while (mAllAirfieldsDisabled == false)
		{
			yield return null;
		}	


		// Head back for landing

		MissionMessage("Excellent Job!");
		yield return new WaitForSeconds(6f);

		MissionMessage("Return to the carrier.");
		DirectionPointerSet(mLandingZone, CLR_FRIEND);
		EnableObject(LandingGlideslope);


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
		if (target.Is(mAAASites))
		{
			HandleAAADestroyed(target, projectileType);
		}


		if (target.Is(mPlaneTargets))
		{
			HandleBomberDestroyed(target);
		}


		if (target.Is(mAirfieldA))
		{
			mAirfieldAHit++;

			// Airfield A is disabled on its second hit. Later hits match no case and add nothing
			// more.
			switch (mAirfieldAHit)
			{
			case 1:
				FlashMessage("Airfield Damaged\nHit Again To Disable");
				DisableObject(mWaypointGroup);
				break;
			
			case 2:
				FlashMessage("Airfield Disabled");
				DirectionPointerRemove(mEnemyAirfieldA);
				TargetIndicatorOff(mEnemyAirfieldA);
				mAirfieldsDisabled++;
				break;
			}
		}


		if (target.Is(mAirfieldB))
		{
			mAirfieldBHit++;

			// Airfield B needs four hits while A and C need two. Only the final hit adds to
			// mAirfieldsDisabled.
			switch (mAirfieldBHit)
			{
			case 1:
				FlashMessage("Airfield Damaged\nHit Again");
				DisableObject(mWaypointGroup);
				break;
			
			case 2:
				FlashMessage("Airfield Damaged\nHit Again");
				break;

			case 3:
				FlashMessage("Airfield Damaged\nHit Again To Disable");
				break;
			
			case 4:
				FlashMessage("Airfield Disabled");
				DirectionPointerRemove(mEnemyAirfieldB);
				TargetIndicatorOff(mEnemyAirfieldB);
				mAirfieldsDisabled++;
				break;
			}
		}


		if (target.Is(mAirfieldC))
		{
			mAirfieldCHit++;

			switch (mAirfieldCHit)
			{
			case 1:
				FlashMessage("Airfield Damaged\nHit Again To Disable");
				DisableObject(mWaypointGroup);
				break;
			
			case 2:
				FlashMessage("Airfield Disabled");
				DirectionPointerRemove(mEnemyAirfieldC);
				TargetIndicatorOff(mEnemyAirfieldC);
				mAirfieldsDisabled++;
				break;
			}
		}


		// These checks run after every destroyed target, and the milestone flags stop repeats. For
		// example, with A disabled earlier, B's fourth hit makes the count 2 and shows 2 of 3
		// once.
		if (mAirfieldsDisabled == 1 && m1AirfieldDestroyed == false)
		{
			FlashMessage("Enemy Airfield\n1 of 3 Disabled");
			MissionMessage("2 airfields remaining.  Disable the runways!");
			m1AirfieldDestroyed = true;
		}

		
		if (mAirfieldsDisabled == 2 && m2AirfieldsDestroyed == false)
		{
			FlashMessage("Enemy Airfield\n2 of 3 Disabled");
			MissionMessage("1 airfield remaining.  Disable the runways!");
			m2AirfieldsDestroyed = true;
		}

		if (mAirfieldsDisabled == 3 && m3AirfieldsDestroyed == false)
		{
			FlashMessage("Enemy Airfield\n3 of 3 Disabled");
			m3AirfieldsDestroyed 	= true;
			mAllAirfieldsDisabled 	= true;
			// Star 1 and the premium star 4 are awarded in a coroutine, so the delay between them
			// does not hold up this handler.
			StartScript(ShowStar14());
		}
	}


	public IEnumerator ShowStar14()
	{
		GotStar1();

		yield return new WaitForSeconds(STAR_AWARD_DELAY);

		if (PlayerAircraftType() == PurchasablesInfo.ITEMS.DAUNTLESS_PREMIUM)
		{
			GotStar4();
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
		}
	}



	private void HandleAAADestroyed(GameObject target, ProjectileBase.TYPE t)
	{
		// Only rocket kills count toward the AAA quota. A site destroyed any other way is not
		// counted, and the warning is shown instead.
		if (t != ProjectileBase.TYPE.ROCKET)
		{
			FlashWarning("Must Destroy AAA With Rockets");
			return;
		}


		mAAADestroyed++;

		// This is an equality test, so star 2 is given only on the sixth counted rocket kill.
		if (mAAADestroyed == AAA_QUOTA)
		{
			FlashMessage("All AAAs Destroyed With Rockets");
			GotStar2();
		}
		else
		{
			FlashMessage(mAAADestroyed + " of " + AAA_QUOTA + " AAA Guns Destroyed");
		}
	}



	private void HandleBomberDestroyed(GameObject target)
	{
		mBombersDestroyed++;

		// Star 3 is given on the twentieth plane. Each earlier kill shows a running count such as
		// 7 of 20.
		if (mBombersDestroyed == BOMBER_QUOTA)
		{
			FlashMessage("All " + BOMBER_QUOTA + " Planes Destroyed");
			GotStar3();
		}
		else
		{
			FlashMessage(mBombersDestroyed + " of " + BOMBER_QUOTA +" Planes Destroyed");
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
