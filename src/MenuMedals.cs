/*
 * Shows a scrollable list of medals, one per achievement read from the Achievements database.
 * Items are built once in Start and kept in mMedalList, and each open rechecks the profile so
 * newly earned medals unlock. Clicking an item highlights it and shows its description. Touch
 * orbiting of the background scene is turned off while this menu is open and turned back on once
 * it finishes closing.
 */
using System.Collections.Generic;

using eV;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuMedals : MenuBaseGame
{
	public TextMeshProUGUI mTxtDescription;
	
	public UiMedalItem	mItemPrefab;
	public Transform	mContentRoot;		// Parent of all the medal items
	public eVScrollRect2 mScrollRect2;
	
	AchievementInfoList mAchInfoList;
	List<UiMedalItem> mMedalList = new List<UiMedalItem>();
	
	

	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////
	
	public override void Start()
	{
		base.Start();
		
		mScrollRect2.SetUiScale(1);
		mAchInfoList = AchievementInfoList.CreateFromResource("Databases/Achievements");
		CreateAchievements();
	}
	
	void CreateAchievements()
	{
		// Create one item for each achievement
		for (int i = 0; i < mAchInfoList.GetNumItems(); i++) {
			
			AchievementInfo p = mAchInfoList.GetItem(i);
			
			UiMedalItem	item = GameObject.Instantiate(mItemPrefab);
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position under the new parent.
			item.transform.SetParent(mContentRoot, false);
			
			item.SetMedal(SpriteHelpers.LoadFromSheetResource(p.mSpriteSheet, p.mSprite));
			item.SetName(p.mName);
			item.SetId(p.mId);
			
			if (game.Profile.HasAchievement(p.mId)) {
				item.SetLocked(false);
			} else {
				item.SetLocked(true);
			}
			
			mMedalList.Add(item);
			
			Button btn = item.GetComponentInChildren<Button>();
			// item is declared inside the loop, so each listener captures its own item rather than
			// the last one.
			btn.onClick.AddListener( () => { OnMedalSelected(item); } );
		}
		
		// Called after every item is parented, so the scroll rect caches the full set.
		mScrollRect2.CacheChildObjects();
	}
	
	// call this to update the list of medals who are no longer locked
	void RefreshAchievements()
	{
		for (int i = 0; i < mMedalList.Count; i++) {
			
			UiMedalItem item = mMedalList[i];
			if (game.Profile.HasAchievement(item.GetId())) {
				item.SetLocked(false);
			} else {
				item.SetLocked(true);
			}
		}
	}
		
	public override void OpenInitiate()
	{
		base.OpenInitiate();
		game.EnableBackgroundScene(true);
		game.EnableTouchOrbit(false);
		RefreshAchievements();
	}
	
	public override void CloseComplete()
	{
		game.EnableTouchOrbit(true);
		base.CloseComplete();
	}
	
	public override void Update()
	{
		base.Update();
	}
	


	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
	
	public void OnBack()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMain");
	}
	
	public void OnOk()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMain");
	}
	
	public void OnMedalSelected(UiMedalItem item)
	{
		AchievementInfo	p = mAchInfoList.GetItemById(item.mId);
		
		UnSelectAll();
		
		item.SetSelected(true);
		mTxtDescription.text = p.mDescription;
	}
	
	// Turn off seleciton feedback on all items
	private void UnSelectAll()
	{
		// Walks the content root's children rather than mMedalList, so every child there with a
		// UiMedalItem is cleared.
		for (int i = 0; i < mContentRoot.childCount; i++) {
			
			UiMedalItem item = mContentRoot.GetChild(i).GetComponent<UiMedalItem>();
			item.SetSelected(false);
		}
		
	}

}
