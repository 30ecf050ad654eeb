using System;

using eV;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu. It owns the exit prompt and the once-a-day database sync check.
/// </summary>
public class MenuMain : MenuBaseGame
{
		
	public Button 		mBtnInterstitial;	// Not used anymore
	public Button 		mBtnRewards;	// Not used anymore
	public GameObject	mExitConfirmationBox;
	public GameObject   mBtnExit;

	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////
	
	public override void OpenInitiate()
	{
		base.OpenInitiate();
		
		CameraManager.instance.Activate("CamHangar1", CameraManager.Transition.IMMEDIATE);
		UpdateOrbitCamRadius();
		
		// The exit box and exit button are optional here, but ShowExitConfirmation has no null
		// check, so OnExitButton and OnCancelExit need the box assigned.
		if (mExitConfirmationBox != null) {
			ShowExitConfirmation(false);
		}
        if (mBtnExit != null) {
            mBtnExit.SetActive(false);
        }
    }



	public override void OpenComplete()
	{
		base.OpenComplete();
		game.EnableBackgroundScene(true);
		
		// We do this here after the 3D scene has been set up
		// We have to check if the date changed for to many days. 

		HandleNeedSyncDatabases();
	}
	

	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
		
	public void OnExit()
	{
        Application.Quit();
        
    }
	
	public void OnCancelExit()
	{
		ShowExitConfirmation(false);
	}
	
		
	public void OnExitButton()
	{
		ShowExitConfirmation(true);
	}
	
	private void ShowExitConfirmation(bool flag)
	{
		mExitConfirmationBox.SetActive(flag);
	}
	
	
	///////////////////////////////////////////////////////
	// Check for synch
	///////////////////////////////////////////////////////
	void HandleNeedSyncDatabases()
	{
		// Empty or null means no sync was ever recorded, so the first visit always syncs.
		string last_sync = game.Profile.mLastSyncDate;
		if (String.IsNullOrEmpty(last_sync)) {
			// The date is saved before the sync screen opens, so the next visit to this menu will
			// not trigger another sync, whatever the sync screen does.
			game.Profile.SetLastSyncDate(DateTime.Now);
			game.SaveProfile(false);
			MenuManager.Instance.Push("MenuSyncDatabases");
			return;
		}
		
		// We need to make sure we're not past the next day after the "last_sync"
		DateTime today = DateTime.Now;

        // Convert.ToDateTime throws on a stored string it cannot parse. lastDay is the midnight
        // that ends the sync day: a sync at 15:00 sets the threshold to midnight that night, so
        // any open after that midnight syncs again.
        DateTime lastDay = (Convert.ToDateTime(last_sync).AddDays(1)).Date;
        
        if (today > lastDay)
        {
			game.Profile.SetLastSyncDate(DateTime.Now);
			game.SaveProfile(false);
			MenuManager.Instance.Push("MenuSyncDatabases");
		}
	}

	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
	
	public void OnUpSell()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuUpSell");
	}
	
	
	public void OnStore()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuStore");
	}
	
	public void OnMedals()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMedals");
	}
	
	
	public void OnScramble()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuScramble");
	}
	
	
	public void OnMissions()
	{
		// If the player is eligible for a daily reward, then do that first
		if (game.ReadyForDailyReward() > 0) {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuDailyReward");
		} else {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuMissions");
		}
	}
	
	public void OnFreeFlight()
	{
		// The database is loaded on every click. If it has no free-flight mission, nothing happens
		// and this menu stays open.
		MissionInfoList list = MissionInfoList.CreateFromResource("Databases/Missions");
		MissionInfo mi = list.GetFreeFlightMission();
		
		if (mi != null) 
		{
			game.CurMissionInfo = mi;	
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuScrambleObjectives");
		}
	}
	
}
