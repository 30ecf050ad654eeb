using System.Collections;
using System.Collections.Generic;

using eV;
using TMPro;
using UnityEngine;

/// <summary>
/// Screen shown while returning from a mission to the hangar world. It routes to the main menu or
/// the missions list when done.
/// </summary>
public class MenuMissionCleanup : MenuBaseGame
{
	public Transform	mProgressSpinner;
	public TextMeshProUGUI	mTipTxt;
	
	TipInfoList mTipInfoList;	
	
	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////
	
	public override void Awake()
	{
		base.Awake();
		mTipInfoList = TipInfoList.CreateFromResource("Databases/Tips");
	}
	
	public override void OpenComplete()
	{
		base.OpenComplete();
		mTipTxt.text = mTipInfoList.GetItemRandom();
		StartCoroutine(Worker());	
	}
	
	public override void Update()
	{
		mProgressSpinner.transform.Rotate(new Vector3(0, 0, -30));
	}
	
	
	///////////////////////////////////////////////////////
	// Worker
	///////////////////////////////////////////////////////
	IEnumerator Worker()
	{
		// First push the hangar scene
		game.LoadHangarWorldAsync();
		while (!WorldManager.Instance.LoadDone) {
            yield return null;
		}

		// Built only after the hangar world reports LoadDone, with one frame yielded before the
		// aircraft is shown.
		Environment.BuildEnvironmentMapHelper();

		yield return null;
		
		// Setup the hangar aircraft
		game.ShowHangarAircraftLoaded();
		game.ShowHangarLocked(false);
		// Popped only after the aircraft is set up and a frame has been drawn, so the next menu
		// opens over a finished hangar.
		game.HangarAircraft.EngineOn(true, false);		// Turn on but don't act like it was a spoiled start
		
		// !!! We were coming back from the hangar aircraft to LoadMission to the home screen,
		//     this would mean the UI didn't get drawn for a couple frames and the entire transition
		//     took 4 frames and the bottom nav was off.
		//     To fix that, I added the below yield and that solved the problem.
		yield return null; 			// count on this sequence to get one frame drawn before the mission starts
		
		MenuManager.Instance.Pop();

		// Free flight and scramble are started from the main menu, so they return there. All other
		// mission types go back to the missions list.
		if ((game.CurMissionInfo.mType == MissionInfo.MissionType.FREEFLIGHT) ||
			(game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE))
		{
			MenuManager.Instance.Push("MenuMain");
		} else {
			MenuManager.Instance.Push("MenuMissions");
		}	
	}

}
