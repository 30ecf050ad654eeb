/*
 * Builds the mission-select menu. It creates a paged grid of buttons from the mission database,
 * skipping disabled, scramble and freeflight entries, and sets each button's lock, price and star
 * state from the player profile. OpenInitiate runs SetupButtons2 to the end. SetupButtons2 first
 * calls CheckForNewRegions, which may snap to a newly reached region and hold the second scroll
 * rect inactive for four seconds through mNewRegionTimer, then adds buttons with a spacer after
 * each full page, then one dot per page. The static gCurPageId and the button-plus-spacer layout
 * of mButtons connect page navigation to the built buttons. Selecting a playable mission stores it
 * in game.CurMissionInfo, then opens the objectives menu or loads its bundle first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using com.ootii.Messages;

public class MenuMissions : MenuBaseGame
{
	/// <summary>
	/// Caches every sprite loaded from one Resources path, keyed by that path, so each sheet is
	/// loaded at most once per menu instance.
	/// </summary>
	class SPRITESHEET
	{
		public string name;
		public Sprite[] sprites;
	}

	public CanvasGroupFader mHelpDialog;
	public GameObject mRegionDotPrefab;
	public GameObject mRegionDots;

	public UiMissionItem mMissionItemPrefab;
	public UiMissionItem mMissionSpecialPrefab;
	public UiMissionItem mMissionGoldPrefab;
	public UiMissionItem mMissionComingSoonPrefab;
	public UiMissionItem mMissionLockedPrefab;

	public Transform		mContent;
	public ToggleGroup		mToggleGroup;		// the master toggle group for all missions
	public eVScrollRect		mScrollRect;
	public eVScrollRect2	mScrollRect2;
	public List<Image>		mSelectionIcons;

	public GameObject		mDummySpacerPrefab;
	public TextMeshProUGUI	mHeading;

	public GameObject		mConfirmationBox;
	public GameObject		mLoadingBox;
	public GameObject		mErrorBox;

	public GameObject		mNewRegion;

	public Button			mBtnPrev;
	public Button			mBtnNext;

	public UnityEvent		mOnPurchaseSuccess;

	public float mRegionFadeTime = 0.25f;					// the amount of time it takes to do the mission region fade
	public float mRegionSpacing = 70f;

	List<GameObject> mButtons = new List<GameObject>(); // The mission select buttons
	UiMissionItem mCurrentSelection = null;
	MissionInfoList mMissionInfoList;
	PurchasablesInfoList mPurchaseableInfoList;
	bool mFirstTimeSetup = true;
	float mNewRegionTimer = 0f;

	List<SPRITESHEET> mThumbSheets = new List<SPRITESHEET>();

	/// <summary>
	/// Searches cached sheets first. Only when no sheet with this path is cached does it call
	/// Resources.LoadAll, cache the result and search it. Returns null when the sprite is absent,
	/// and a cached sheet that lacks the name is not reloaded.
	/// </summary>
	Sprite GetThumb(string sheet, string name)
	{
		bool found = false;
		if (mThumbSheets.Count > 0)
		{
			foreach (SPRITESHEET spr in mThumbSheets)
			{
				if (spr.name != sheet)
					continue;

				found = true;
				foreach (Sprite img in spr.sprites)
				{
					if (img.name == name)
						return img;
				}
			}
		}

		if (!found)
		{
			SPRITESHEET spr = new SPRITESHEET();
			spr.name = sheet;
			spr.sprites = Resources.LoadAll<Sprite>(sheet);
			mThumbSheets.Add(spr);

			foreach (Sprite img in spr.sprites)
			{
				if (img.name == name)
					return img;
			}
		}
		return null;
	}

	/// <summary>
	/// Static, so the last viewed page is kept when the menu is closed and reopened; SetupButtons2
	/// snaps back to it.
	/// </summary>
	public static int gCurPageId = 0;

	public override void Awake()
	{
		base.Awake();

		mMissionInfoList  = MissionInfoList.CreateFromResource("Databases/Missions");
		mPurchaseableInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");

		MsgBuyMission.Add(OnBuyMission);
	}

	/// <summary>
	/// Ignored while dragging so releasing a drag over a buy button is not taken as a purchase.
	/// Owned missions are skipped, and the purchase is attempted directly, without the confirmation
	/// box.
	/// </summary>
	void OnBuyMission(IMessage msg)
	{
		if (mScrollRect2.IsDragging())
			return;

		MsgBuyMission m = msg.Data as MsgBuyMission;
		mCurrentSelection = m.mMissionItem;

		if (game.Profile.HasPurchasable(mCurrentSelection.GetMissionInfo().mPurchasableUuid))
			return;

		OnConfirmationPurchase(mCurrentSelection.GetMissionInfo());

	}
	
	// Use this for initialization
	public override void Start()
	{
		base.Start();

		// Both scroll rects report page changes to the same handler, which keeps the dots, arrows
		// and heading in step.
		mScrollRect.OnPageChanged += OnPageChanged;
		mScrollRect2.OnPageChanged += OnPageChanged;
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();

		// Counts down in game time; the second scroll rect stays inactive until the new-region
		// pause set in CheckForNewRegions has elapsed.
		if (mNewRegionTimer > 0)
		{
			mNewRegionTimer -= EvTime.deltaGameTime;
			if (mNewRegionTimer <= 0)
			{
				mScrollRect2.Activate(true);
			}
		}
	}

	public override void DeactivateInput()
	{
		mScrollRect2.Activate(false);

		base.DeactivateInput();
	}
	public override void ActivateInput()
	{
		// Input reactivation does not cut the new-region pause short.
		if (mNewRegionTimer <= 0)
		{
			mScrollRect2.Activate(true);
		}

		base.ActivateInput();
	}

	public override void OpenInitiate()
	{
		base.OpenInitiate();

		// Destroys the buttons and spacers from the previous opening so the list is rebuilt from
		// the current profile.
		foreach (var i in mButtons)
		{
			Destroy(i);
		}
		mButtons.Clear();
		mCurrentSelection = null;

		// Enumerating the iterator here runs all of SetupButtons2 inside this call; its yields
		// only split the loop and do not spread the work over frames.
		System.Collections.IEnumerable ie = SetupButtons2();
		foreach (var i in ie)
		{}

		mScrollRect2.SetUiScale(this.transform.localScale.x);

		mErrorBox.SetActive(false);
		mLoadingBox.SetActive(false);
	}

	public override void CloseInitiate()
	{
		// Destroys the GameObject of each selection icon and empties the list, so CreateRegionDots
		// starts from an empty list on the next open.
		foreach (var s in mSelectionIcons)
		{
			Destroy(s.gameObject);
		}
		mSelectionIcons.Clear();

		base.CloseInitiate();
		game.EnableBackgroundScene(true);
	}
	public override void OpenComplete()
	{
		base.OpenComplete();
		game.EnableBackgroundScene(false);

		// Show this dialog once
		if (game.Profile.mAppNavigation.mMenuMissionsVisits == 0)
		{
			mHelpDialog.SetActive(true);
		}
		else
		if (game.NeedShowRateUs())
		{
			game.RequestShowRateUs(false);
			GameServices.Instance.ShowRateUs();
		}
		else
		if (mNewRegionTimer <= 0)
		{
			if (game.CheckForAds())
			{
				MenuAds menu = (MenuAds)MenuManager.Instance.Push("MenuAds").Menu;
				menu.ShowInterstitial();
			}
		}
		game.Profile.mAppNavigation.mMenuMissionsVisits++;
	}


	public void OnBack()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMain");
	}

	/// <summary>
	/// A mission with a prerequisite is open once star 0 of the prerequisite is earned or its
	/// purchasable is owned. Otherwise it is locked, showing the prerequisite's number and any gold
	/// price. A purchase-only mission is locked with the lock icon hidden until bought. A mission
	/// with neither keeps the state the prefab gives it.
	/// </summary>
	private void SetupButtonState(MissionInfo mi, UiMissionItem item)
	{
		if (IsUnlockableMission(mi))
		{
			if (IsUnlocked(mi))
				item.ShowLocked(false);

			// show purchasable
			else if (IsPurchasableMission(mi))
			{
				if (game.Profile.HasPurchasable(mi.mPurchasableUuid))
				{
					item.ShowLocked(false);
				}
				else
				{
					MissionInfo unlockableMission = mMissionInfoList.FindMissionInfoByUuid(mi.mUnlockableUuid);
					if (unlockableMission != null)
					{
						item.ShowLockedReq(unlockableMission.mRegion, unlockableMission.mSeq);
					}

					item.ShowLocked(true);

					PurchasablesInfo pinfo = mPurchaseableInfoList.FindItemByUuid(mi.mPurchasableUuid);
					if (pinfo != null)
					{
						if (pinfo.mGold > 0)
							item.ShowGoldReq(pinfo.mGold);
					}

				}
			}

			// Not unlocked yet - does not have a purchasable either
			else
			{
				item.ShowLocked(true);
			}


		}
		else
		if (IsPurchasableMission(mi))
		{
			if (game.Profile.HasPurchasable(mi.mPurchasableUuid))
			{
				item.ShowLocked(false);
			}
			else
			{
				item.ShowLocked(true);
				item.ShowLock(false);

				PurchasablesInfo pinfo = mPurchaseableInfoList.FindItemByUuid(mi.mPurchasableUuid);
				if (pinfo != null)
				{
					if (pinfo.mGold > 0)
						item.ShowGoldReq(pinfo.mGold);
				}
			}
		}
	}

	/// <summary>
	/// The id given to each button is its index in the full database list, not among shown buttons,
	/// so OnValueChanged can fetch the MissionInfo directly.
	/// </summary>
	System.Collections.IEnumerable SetupButtons2()
	{
		Profile curProfile = game.Profile;
		int  numButtons = 0;
		int  page = 0;
		bool hasAllStars = true;

		CheckForNewRegions();

		yield return null;

		for (int i = 0; i < mMissionInfoList.GetNumItems(); i++)
		{
			UiMissionItem item = null;
			MissionInfo mi = mMissionInfoList.GetItem(i);
			if (!mi.mEnabled)
				continue;
			
			if (mi.mType == MissionInfo.MissionType.SCRAMBLE)
				continue;
			if (!mi.mEnabled)
				continue;
			if (mi.mType == MissionInfo.MissionType.FREEFLIGHT)
				continue;

			item = GameObject.Instantiate(mMissionItemPrefab) as UiMissionItem;
			mButtons.Add(item.gameObject);

			item.transform.SetParent(mContent, false);
			item.SetToggleGroup(mToggleGroup);
			item.AddListener(OnValueChanged);

			Sprite thumbnail = LoadMissionThumbnail(mi.mSpriteSheet, mi.mRegion, mi.mSeq);
			item.SetThumbnail(thumbnail);
			item.SetName(mi.mName);
			item.SetNumber(mi.mRegion, mi.mSeq);
			item.SetId(i);
			item.SetMissionInfo(mi);
			item.SetRegionName(mi.mRegionName);

			// A mission counts as complete only when all four stars are held.
			hasAllStars = true;
			for (int j = 0; j < 4; j++)
			{
				if (!game.Profile.HasStar(mi.mRegion, mi.mSeq, j))
					hasAllStars = false;
			}
			if (hasAllStars)
				item.ShowMissionComplete(true);
			else
				item.ShowMissionComplete(false);
			
			item.HidePanels();

			// Determine button graphics
			if (mi.mType == MissionInfo.MissionType.GOLD)
				item.ShowGoldPanel();

			if (mi.mType == MissionInfo.MissionType.SPECIAL)
				item.ShowSpecialPanel();
			else
			if (mi.mType == MissionInfo.MissionType.COMINGSOON)
				item.ShowComingSoon();

			// lock mission button
			SetupButtonState(mi, item);

			numButtons++;

			mScrollRect2.CacheChildObjects();
			for (int starId = 0; starId < 4; starId++)
				item.EnableStar(starId, curProfile.HasStar(mi.mRegion, mi.mSeq, starId));
			

			// A spacer follows each full page, so with 6 items per page buttons 1–6 are followed
			// by a spacer and the first button of page p sits at mButtons index p*7; OnPageChanged
			// relies on this.
			if ((numButtons % mScrollRect2.mNumItemsPerPage) == 0)
			{
				page++;
				GameObject spacerGo = Instantiate(mDummySpacerPrefab) as GameObject;
				mButtons.Add(spacerGo);
				spacerGo.transform.SetParent(mContent, false);
			}

			// Yields every fourth button; see the note in OpenInitiate on how these yields are
			// consumed.
			if ((numButtons % 4) == 0)
			{
				yield return null;
			}
		}

		// Dots are created only after all buttons so the page count is final before snapping and
		// lighting the icon for gCurPageId.
		CreateRegionDots(numButtons);

		// Go to the specific page
		mScrollRect2.SnapToPage(gCurPageId);
		DisableAllPageSelectionIcons();
		mSelectionIcons[gCurPageId].enabled = true;
	}

	private void CreateRegionDots(int numButtons)
	{
		// Uses the first scroll rect's per-page count; e.g. 13 buttons at 6 per page gives 3
		// pages.
		int pageCount = (int)Mathf.Ceil((float)numButtons / (float)mScrollRect.mNumItemsPerPage);
		for (int i = 0; i < pageCount; i++)
		{
			GameObject go = Instantiate(mRegionDotPrefab).gameObject;
			go.transform.SetParent(mRegionDots.transform);
			// Centres the dot row: with spacing 70 and 3 pages the x positions are -105, -35 and
			// 35.
			go.transform.localPosition = new Vector3(mRegionSpacing * i - mRegionSpacing * (pageCount * 0.5f), 10f);

			Button btn = go.GetComponent<Button>();
			mSelectionIcons.Add(go.GetComponentInChildren<Image>());
			// Copies the loop variable so each click listener captures its own page index.
			int pageId = i;
			btn.onClick.AddListener(() => { OnPageChanged(pageId); });
		}
	}

	/// <summary>
	/// Walks the same filtered sequence as SetupButtons2, counting pages the same way, to find a
	/// mission whose prerequisite is the profile's last completed mission and has its first star.
	/// With 6 per page, the seventh shown mission is found after the counter reaches 6, so pageId
	/// is 1. Returns true when such a mission is found.
	/// </summary>
	bool CheckForNewRegions()
	{
		int counter = 0;
		int pageId = 0;
		for (int i = 0; i < mMissionInfoList.GetNumItems(); i++)
		{
			MissionInfo mi = mMissionInfoList.GetItem(i);
			if (!mi.mEnabled)
				continue;
			
			if (mi.mType == MissionInfo.MissionType.SCRAMBLE)
				continue;
			if (mi.mType == MissionInfo.MissionType.FREEFLIGHT)
				continue;

			// The prerequisite must exist in the database, as its fields are read without a null
			// check.
			if ((mi.mUnlockableUuid != null) && (mi.mUnlockableUuid.Length > 1))
			{
				MissionInfo unlockableMission = mMissionInfoList.FindMissionInfoByUuid(mi.mUnlockableUuid);
				if (game.Profile.HasStar(unlockableMission.mRegion, unlockableMission.mSeq, 0))
				if (unlockableMission.mRegion == game.Profile.mLastCompletedRegion && unlockableMission.mSeq == game.Profile.mLastCompletedSeq)
				{
					// Scroll to new previous mission's location
					mScrollRect2.SnapToPage(pageId);
					mHeading.text = mi.mRegionName;
					MenuMissions.gCurPageId = pageId;

					// Reset this variable so this pane never gets activated again
					game.Profile.mLastCompletedRegion = -1;
					game.Profile.mLastCompletedSeq = -1;

					// Initiate the extra scrollrect to animate to the next region
					mNewRegionTimer = 4f;
					// One Update while active applies the snap at once; the rect then stays
					// inactive until the Update countdown ends.
					mScrollRect2.Activate(true);
					mScrollRect2.Update();
					mScrollRect2.Activate(false);

					mNewRegion.SetActive(true);

					return true;
				}
			}

			counter++;
			if ((counter % mScrollRect2.mNumItemsPerPage) == 0)
			{
				pageId++;
			}
		}
		return false;
	}

	bool IsPurchasableMission(MissionInfo m)
	{
		if (m == null)
			return false;

		// A purchasable uuid of 0 means the mission has nothing to buy.
		return m.mPurchasableUuid != 0;
	}
	
	bool IsUnlockableMission(MissionInfo m)
	{
		if (m == null)
			return false;

		// An unlockable uuid counts only when it is longer than one character.
		return (m.mUnlockableUuid != null) && (m.mUnlockableUuid.Length > 1);
	}

	bool HasPurchasableMission(MissionInfo m)
	{
		if (m == null)
			return false;

		return game.Profile.HasPurchasable(m.mPurchasableUuid);
	}

	/// <summary>
	/// Callers check IsUnlockableMission first; the prerequisite must exist, as it is dereferenced
	/// directly.
	/// </summary>
	bool IsUnlocked(MissionInfo m)
	{
		MissionInfo unlockableMission = mMissionInfoList.FindMissionInfoByUuid(m.mUnlockableUuid);
		if (game.Profile.HasStar(unlockableMission.mRegion, unlockableMission.mSeq, 0))
			return true;

		return false;
	}

	/// <summary>
	/// Gold and silver prices are shown in the confirmation box, possibly both; a USD price skips
	/// the box and attempts the purchase immediately.
	/// </summary>
	void ShowPurchaseConfirmation(MissionInfo m)
	{
		PurchasablesInfo pinfo = mPurchaseableInfoList.FindItemByUuid(m.mPurchasableUuid);
		ConfirmationBox box = mConfirmationBox.GetComponent<ConfirmationBox>();
		box.SetDescription(m.mDescription);
		box.SetTitle(m.mName);

		box.ShowSilver(false);
		box.ShowGold(false);

		if (pinfo.mGold > 0)
		{
			box.ShowGold(true);
			box.SetGoldPrice(pinfo.mGold);
			mConfirmationBox.SetActive(true);
		}

		if (pinfo.mSilver > 0)
		{
			box.ShowSilver(true);
			box.SetSilverPrice(pinfo.mSilver);
			mConfirmationBox.SetActive(true);
		}

		if (pinfo.mUSD > 0)
		{
			OnConfirmationPurchase(m);
		}
	}

	/// <summary>
	/// Acts only on a toggle turning on and not during a drag, and takes the first active toggle in
	/// the group as the selection.
	/// </summary>
	public void OnValueChanged(bool f)
	{
		bool isUnlocked = false;
		bool isPurchased = false;

		if (!f)
			return;

		if (mScrollRect2.IsDragging())
			return;

		foreach (var item in mToggleGroup.ActiveToggles())
		{
			mCurrentSelection = item.gameObject.GetComponent<UiMissionItem>();
			break;
		}

		MissionInfo mi = mMissionInfoList.GetItem(mCurrentSelection.mId);
		if (mi.mType == MissionInfo.MissionType.COMINGSOON)
			return;

		// Set before the lock checks, so a locked mission still becomes the current one even
		// though play does not start.
		game.CurMissionInfo = mi;

		// isPurchased marks missions open through the prerequisite star or needing nothing;
		// isUnlocked marks ones bought. A locked unlockable mission with no purchasable leaves
		// both false and stops below.
		if (IsUnlockableMission(mi))
		{
			if (IsUnlocked(mi))
				isPurchased = true;
			else
			if (IsPurchasableMission(mi))
			{
				if (HasPurchasableMission(mi))
					isUnlocked = true;
				else
					return;
			}
		}
		else
		if (IsPurchasableMission(mi))
		{
			if (HasPurchasableMission(mi))
				isUnlocked = true;
		}
		else
		{
			isPurchased = true;
		}

		if (!isUnlocked && !isPurchased)
			return;

		// With simulated bundles or no bundle name the mission opens at once; otherwise the
		// loading box stays up until the bundle finishes.
		if (BundleManager.gSimulateBundles == true)
		{
			GoToMission(mi);
		}
		else
		if (string.IsNullOrEmpty(mi.mBundle))
		{
			GoToMission(mi);
		}
		else
		{
			mLoadingBox.SetActive(true);
			StartCoroutine(CoLoadBundleMission(mi));
		}
	}

	void GoToMission(MissionInfo mission)
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMissionObjectives");
	}

	/// <summary>
	/// Polls the load once per frame; the loading box is hidden in both outcomes and OnErrorOk
	/// dismisses the error box.
	/// </summary>
	IEnumerator CoLoadBundleMission(MissionInfo mission)
	{
		BundleAsset ba = game.LoadSceneFromBundleAsync(mission);
		while (!ba.isDone)
			yield return null;

		mLoadingBox.SetActive(false);
		if (ba.isError)
		{
			mErrorBox.SetActive(true);
		}
		else
		{
			GoToMission(mission);
		}
	}

	public void OnErrorOk()
	{
		mErrorBox.SetActive(false);
	}

	public void OnPageChanged(int pageId)
	{
		DisableAllPageSelectionIcons();

		// Clamps out-of-range requests from the arrow buttons; with 3 icons a request for page 5
		// becomes 2 and disables the next arrow.
		pageId = Mathf.Clamp(pageId, 0, mSelectionIcons.Count-1);
		if (pageId < mSelectionIcons.Count)
			mSelectionIcons[pageId].enabled = true;

		mBtnPrev.interactable = true;
		mBtnNext.interactable = true;
		if (pageId == 0)
			mBtnPrev.interactable = false;
		if (pageId == mSelectionIcons.Count-1)
			mBtnNext.interactable = false;

		// Each page takes mNumItemsPerPage buttons plus one spacer, so this is the page's first
		// mission button and its region gives the heading.
		UiMissionItem item = mButtons[pageId * (mScrollRect2.mNumItemsPerPage+1)].GetComponent<UiMissionItem>();

		// Re-selecting the current page only sets the heading, and only on the very first call.
		if (gCurPageId == pageId)
		{
			if (mFirstTimeSetup)
			{
				mHeading.text = item.GetRegionName();
				mFirstTimeSetup = false;
			}
			return;
		}


		mNewRegion.SetActive(false);

		gCurPageId = pageId;

		// The heading fades only after the first page change.
		if (!mFirstTimeSetup)
		{
			StartCoroutine(CoUpdateHeading(item.GetRegionName()));
		}

		mFirstTimeSetup = false;

		mScrollRect2.GoToPage(pageId);
	}

	void DisableAllPageSelectionIcons()
	{
		foreach (var i in mSelectionIcons)
		{
			i.enabled = false;
		}
	}


	// Sprite Sheet Section
	Sprite LoadMissionThumbnail(string spriteSheetName, int region, int sequence)
	{
		// Region is padded to two digits: region 3, sequence 5 gives "Mission03-5".
		string name = "Mission" + region.ToString("00") + "-" + sequence;
		return GetThumb(spriteSheetName, name);
	}

	/// <summary>
	/// Fades out, swaps the text while invisible, then fades back in, taking twice mRegionFadeTime.
	/// </summary>
	IEnumerator CoUpdateHeading(string regionName)
	{
		mHeading.CrossFadeAlpha(0, mRegionFadeTime, true);

		yield return new WaitForSeconds(mRegionFadeTime);
		mHeading.text = regionName;

		mHeading.CrossFadeAlpha(1, mRegionFadeTime, true);
		yield return new WaitForSeconds(mRegionFadeTime);
	}

	public void OnConfirmationClose()
	{
		mConfirmationBox.SetActive(false);
	}

	public void OnConfirmationPurchase(MissionInfo mi)
	{
		OnConfirmationClose();

		int deficit;
		// A silver shortfall offers scramble mode with the deficit shown, and a gold shortfall
		// opens the gold store. Every other result, ERROR included, takes the same branch that
		// reports the purchase and unlocks the button.
		switch (game.TryPurchaseItem(mi.mPurchasableUuid, out deficit))
		{
			case GameLogic.PURCHASE_RESULT.SHORT_SILVER:
			{
				eV.MenuRoot root = MenuManager.Instance.Push("MenuDialogNotification");
				MenuDialogNotification menu = (MenuDialogNotification)root.Menu;
				menu.SetText("You need <b><color=white><size=24>" + FloatExtension.ToStrCommas(deficit) + "</size></color></b> more silver.  Complete more mission objectives or play scramble mode to earn silver. \n\n Rank up to earn even more!");
				menu.SetButtonText("Scramble");
				menu.SetNextMenu("MenuScramble");
				break;
			}
			case GameLogic.PURCHASE_RESULT.SHORT_GOLD:
			{
				eV.MenuRoot root = MenuManager.Instance.Push("MenuBuyGold");
				MenuBuyGold menu = (MenuBuyGold)root.Menu;
				menu.SetText("You need <b><#FCED6AFF><size=24>" + FloatExtension.ToStrCommas(deficit) + "</size></color></b> more gold. \n\n Buy some now!");
				break;
			}
			case GameLogic.PURCHASE_RESULT.ERROR:
			case GameLogic.PURCHASE_RESULT.SUCCESS:
			default:
			{
				StatManager.Instance.CheckForAchievements();
				GameServices.Instance.StoreBuyMission(mi.mUUID, mi.mName, mi.mRegion, mi.mSeq, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());
				UnlockMissionButton(mi);
				if (mOnPurchaseSuccess != null)
					mOnPurchaseSuccess.Invoke();
				break;
			}
		}
	}

	/// <summary>
	/// Relies on mCurrentSelection having been set by OnBuyMission or OnValueChanged.
	/// </summary>
	void UnlockMissionButton(MissionInfo mi)
	{
		mCurrentSelection.SetNumber(mi.mRegion, mi.mSeq);
		mCurrentSelection.PlayUnlockAnim();
		mCurrentSelection.ShowPurchaseButton(false);
	}

	public void PreviousMissions()
	{
		// Out-of-range pages are clamped by OnPageChanged.
		OnPageChanged(gCurPageId - 1);
		
	}

	public void NextMissions()
	{
		OnPageChanged(gCurPageId + 1);
	}
}
