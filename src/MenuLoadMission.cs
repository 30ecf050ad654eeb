using System.Collections;

using eV;
using TMPro;
using UnityEngine;

/// <summary>
/// Loading screen shown while the mission world streams in. It shows a random tip and then hands
/// over to the pre-mission screen.
/// </summary>
public class MenuLoadMission : MenuBaseGame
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
		// Turns 30 degrees each frame with no time factor, so the spin speed follows the frame
		// rate.
		mProgressSpinner.transform.Rotate(new Vector3(0, 0, -30));
	}
	
	
	///////////////////////////////////////////////////////
	// Worker
	///////////////////////////////////////////////////////
	IEnumerator Worker()
	{
		// Cleared before the load starts and set again only after PrepMission has placed the
		// player and targets.
		game.MissionReady = false;
		
		game.LoadMissionWorldAsync();
		while (!WorldManager.Instance.LoadDone) {
            yield return null;
		}

		// Interactions stay off while PrepMission moves things into place, and come back on only
		// after the two frames below.
		game.DisableInterActions();
		game.PrepMission();			// puts the player where he needs to be and the targets in place
		
		game.MissionReady = true;
		yield return null;
		yield return null; 			// count on this sequence to get one frame drawn before the mission starts
		
		game.EnableInterActions();
		
		MenuManager.Instance.Pop();

		MenuRoot mr = MenuManager.Instance.Push("MenuPreMission");
		// The as-cast gives null if the pushed screen is not a MenuPreMission, and the SetTitle
		// call below would then throw.
		MenuPreMission mpm = mr.Menu as MenuPreMission;
		mpm.SetTitle(game.CurMissionInfo.mName);
		mpm.SetDescription(game.CurMissionInfo.mDescription);
			
	}
			
}
