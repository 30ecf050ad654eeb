/*
 * Shows the list of scramble missions, lets the player pick one, and either launches it or sells
 * its unlock. Each open rebuilds one toggle button per enabled scramble mission from the mission
 * database. A button is locked when its star requirement exceeds the player's total, unless the
 * mission has been bought. Selecting a button sets game.CurMissionInfo, then starts a purchase,
 * loads the mission's asset bundle in a coroutine, or goes straight to GoToMission, which queues
 * the mission's scenes and moves on to the objectives menu. mCurrentSelection carries the chosen
 * button from the selection handler to the unlock after a successful purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using eV;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class MenuScramble : MenuBaseGame
{
    public CanvasGroupFader mHelpDialog;
    public UiScrambleItem mScrambleItemPrefab;
    public Transform mContent;
    public eVScrollRect2 mScrollRect2;
    public ToggleGroup mToggleGroup;
    public List<Image> mSelectionIcons;
    public GameObject mNoScrambleWarning;
    public GameObject mLoadingBox;
    public GameObject mErrorBox;
    PurchasablesInfoList mPurchaseableInfoList;
    public float mRegionSpacing = 70;
    /// <summary>
    /// Button objects spawned by SetupButtons, kept so the next OpenInitiate can destroy them
    /// before building a fresh set.
    /// </summary>
    List<GameObject> mButtons = new List<GameObject>();
    public GameObject mConfirmationBox;
    public UnityEvent mOnPurchaseSuccess;

    /// <summary>
    /// Set by OnValueChanged from the active toggle and read by UnlockMissionButton after a
    /// purchase; cleared on each open.
    /// </summary>
    UiScrambleItem mCurrentSelection;
    MissionInfoList mMissionInfoList;

    public override void Awake()
    {
        base.Awake();
        // Loaded once; button ids are positions in this list, so OnValueChanged fetches missions
        // by the index SetupButtons stored.
        mMissionInfoList = MissionInfoList.CreateFromResource("Databases/Missions");
        mPurchaseableInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
    }

    public override void Start()
    {
        base.Start();
        mScrollRect2.OnPageChanged += OnPageChanged;
    }

    public override void DeactivateInput()
    {
        mScrollRect2.Activate(false);
        base.DeactivateInput();
    }

    public override void ActivateInput()
    {
        mScrollRect2.Activate(true);
        base.ActivateInput();
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();
        // Old buttons are destroyed and the selection cleared, so reopening never shows duplicates
        // or keeps a stale pick.
        foreach(GameObject go in mButtons)
        {
            Destroy(go);
        }
        mButtons.Clear();

        mCurrentSelection = null;

        // The help dialog is shown here only when no mission is playable: every scramble mission
        // is locked and unbought, or none is enabled.
        if (SetupButtons())
        {
            mHelpDialog.SetActive(false);
        }
        else
        {
            mHelpDialog.SetActive(true);
        }

        // Initialize paging
        mScrollRect2.SetUiScale(transform.localScale.x);
        // Page 0 after the rebuild, so the list always opens at its start.
        mScrollRect2.SnapToPage(0);
    }

    public override void CloseInitiate()
    {
        base.CloseInitiate();
        game.EnableBackgroundScene(true);
    }

    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(false);

        // A zero counter marks the first visit, and the counter is raised at the end, so this help
        // dialog appears only on the first completed open.
        if (game.Profile.mAppNavigation.mMenuScrambleVisits == 0)
        {
            mHelpDialog.SetActive(true);
        }

        // An interstitial ad menu is pushed on top of this one when the game reports that ads are
        // due.
        if (game.CheckForAds())
        {
            MenuRoot root = MenuManager.Instance.Push("MenuAds");
            MenuAds menu = (MenuAds)root.Menu;
            menu.ShowInterstitial();
        }
        game.Profile.mAppNavigation.mMenuScrambleVisits++;
    }

    /// <summary>
    /// Pop then push: the main menu replaces this menu instead of being stacked on top of it.
    /// </summary>
    public void OnBack()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuMain");
    }

	public void OnNoScrambleTouch()
	{
		OnBack();
	}


    /// <summary>
    /// Returns true when at least one scramble mission can be played now, either because the
    /// player's total stars meet mStarReq or because its purchasable is owned. Disabled missions
    /// and other mission types get no button.
    /// </summary>
    bool SetupButtons()
    {
        Profile profile = game.Profile;
        bool bAvailableMissionFound = false;

        for (int i=0; i<mMissionInfoList.GetNumItems(); i++)
        {
            MissionInfo mission = mMissionInfoList.GetItem(i);
            if (mission.mEnabled && mission.mType == MissionInfo.MissionType.SCRAMBLE)
            {
                UiScrambleItem button = Instantiate(mScrambleItemPrefab);
                mButtons.Add(button.gameObject);

                button.transform.SetParent(mContent, false);
                button.SetToggleGroup(mToggleGroup);
                button.AddListener(OnValueChanged);
                Sprite sprite = LoadMissionThumbnail(mission.mSpriteSheet, mission.mSeq);
                button.SetThumbnail(sprite);
                button.SetName(mission.mName);
                // The id is the index into mMissionInfoList, not a mission uuid, so OnValueChanged
                // can fetch the same MissionInfo with GetItem.
                button.SetId(i);
				button.SetRegionName(mission.mRegionName);

                // Locked missions?
                UIStarLock sl = button.GetComponent<UIStarLock>();
                // Example: with 12 total stars, a mission needing 15 is locked unless bought,
                // while one needing 12 is unlocked.
                int starTotal = profile.CalcTotalStars();
                if (starTotal < mission.mStarReq)
                {
                    bool bMissionPurchased = game.Profile.HasPurchasable(mission.mPurchasableUuid);
                    if (bMissionPurchased)
                    {
                        bAvailableMissionFound = true;
                        sl.Unlock();
                    }
                    else
                    {
                        sl.Lock(mission.mStarReq);
                        // The gold price is shown only when the mission has a positive purchasable
                        // uuid that is found in the purchasables list with a positive gold cost;
                        // otherwise the button shows just the star lock.
                        if (mission.mPurchasableUuid > 0 && mission.mType == MissionInfo.MissionType.SCRAMBLE)
                        {
                            PurchasablesInfo pi = mPurchaseableInfoList.FindItemByUuid(mission.mPurchasableUuid);
                            if (pi != null && pi.mGold > 0)
                            {
                                button.ShowGoldReq(pi.mGold);
                            }
                        }
                    }
                }
                else
                {
                    bAvailableMissionFound = true;
                    sl.Unlock();
                }
            }
        }
        mScrollRect2.CacheChildObjects();
        OnPageChanged(0);
        return bAvailableMissionFound;
    }

    /// <summary>
    /// Toggle handler shared by every button. Off events are ignored, so a change of selection is
    /// handled once, when the new toggle turns on.
    /// </summary>
    public void OnValueChanged(bool flag)
    {
        UIStarLock sl=null;
        // Only the triggered one, if it's on
        if (!flag)
        {
            return;
        }
        // ToggleGroup keeps at most one toggle on, so the first active one is taken as the new
        // selection.
        foreach (Toggle toggle in mToggleGroup.ActiveToggles())
        {
            mCurrentSelection = toggle.gameObject.GetComponent<UiScrambleItem>();
            sl = toggle.gameObject.GetComponent<UIStarLock>();
            Debug.Log("Mission selected: "+mCurrentSelection.mId + "\n");
            break;
        }

        MissionInfo mission = mMissionInfoList.GetItem(mCurrentSelection.mId);
        // Set before the lock check, so a locked pick also becomes the current mission that
        // OnConfirmationPurchase buys.
        game.CurMissionInfo = mission;

        // Don't start locked missions
        if (sl != null && sl.IsLocked())
        {
            // A locked mission with no purchasable cannot be bought and is not started; a locked
            // one that is already owned falls through and launches.
            if (mission.mPurchasableUuid <= 0)
            {
                return; // Make sure the pay wall is setup
            }
            else if (game.Profile.HasPurchasable(mission.mPurchasableUuid) == false)
            {
                // An unbought locked mission goes straight to the purchase, without showing
                // mConfirmationBox.
                OnConfirmationPurchase();
                return;
            }
        }

        // The bundle load is skipped when bundles are simulated or when the mission names no
        // bundle.
        if (BundleManager.gSimulateBundles)
        {
            GoToMission(mission);
        }
        else if (string.IsNullOrEmpty(mission.mBundle))
        {
            GoToMission(mission);
        }
        else
        {
            // The loading box stays up until CoLoadBundleMission finishes.
            mLoadingBox.SetActive(true);
            StartCoroutine(CoLoadBundleMission(mission));
        }
    }

    /// <summary>
    /// Polls the async load once per frame until it is done, then hides the loading box. It shows
    /// the error box on failure, which the player dismisses with OnErrorOk, or launches the mission
    /// on success.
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

    public void OnConfirmationClose()
    {
        mConfirmationBox.SetActive(false);
    }

    /// <summary>
    /// Buys the purchasable of game.CurMissionInfo, which OnValueChanged set. Short silver opens a
    /// notification whose button returns to this menu. Short gold opens the gold store with the
    /// shortfall in comma format. ERROR does nothing. SUCCESS and any other result record
    /// achievements and the purchase with GameServices, unlock the selected button in place and
    /// fire mOnPurchaseSuccess.
    /// </summary>
    public void OnConfirmationPurchase()
    {
        OnConfirmationClose();

        
        int shortAmount;
        MenuRoot root;
 
        switch (game.TryPurchaseItem(game.CurMissionInfo.mPurchasableUuid, out shortAmount))
        {
            case GameLogic.PURCHASE_RESULT.SHORT_SILVER:
                
                root = MenuManager.Instance.Push("MenuDialogNotification");
                MenuDialogNotification dialogNotify = (MenuDialogNotification)root.Menu;
                dialogNotify.SetText("You need <b><color=white><size=24>" + shortAmount.ToStrCommas() + "</size></color></b> more silver.  Complete more mission objectives or play scramble mode to earn silver. \n\n Rank up to earn even more!");
                dialogNotify.SetButtonText("Scramble");
                dialogNotify.SetNextMenu("MenuScramble");
                break;

            case GameLogic.PURCHASE_RESULT.SHORT_GOLD:
                root = MenuManager.Instance.Push("MenuBuyGold");
                MenuBuyGold dialog = (MenuBuyGold)root.Menu;
                dialog.SetText("You need <b><#FCED6AFF><size=24>" + shortAmount.ToStrCommas() + "</size></color></b> more gold. \n\n Buy some now!");
                break;

            case GameLogic.PURCHASE_RESULT.ERROR:
                break;

            case GameLogic.PURCHASE_RESULT.SUCCESS:
            default:
                StatManager.Instance.CheckForAchievements();
                GameServices.Instance.StoreBuyScramble(game.CurMissionInfo.mUUID, game.CurMissionInfo.mName, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());
                UnlockMissionButton();
                if (mOnPurchaseSuccess != null)
                {
                    mOnPurchaseSuccess.Invoke();
                }
                break;
        }
    }

    /// <summary>
    /// Depends on mCurrentSelection still pointing at the button that started the purchase.
    /// </summary>
    void UnlockMissionButton()
    {
        mCurrentSelection.HideGoldButton();
        mCurrentSelection.GetComponent<UIStarLock>().Unlock();
    }

    /// <summary>
    /// Queues scenes in a fixed order: mScene0, then mScene1 (or a random scramble environment when
    /// it is null or empty), then mScene2, then the HD mission scene. The queue is cleared first so
    /// scenes from an earlier mission are not carried over; the objectives menu then replaces this
    /// one.
    /// </summary>
    void GoToMission(MissionInfo mission)
    {
        eV.WorldManager.Instance.ClearScenesToLoad();
        if (mission.mScene0 != null)
        {
            eV.WorldManager.Instance.AddSceneToLoad(mission.mScene0);
        }
        if (mission.mScene1 == null || mission.mScene1==string.Empty)
        {
            eV.WorldManager.Instance.AddSceneToLoad(game.GetRandomScrambleEnv());

        }
        else
        {
            eV.WorldManager.Instance.AddSceneToLoad(mission.mScene1);
        }
        if (mission.mScene2 != null)
        {
            eV.WorldManager.Instance.AddSceneToLoad(mission.mScene2);
        }
        
        // Force only HD
        if (mission.mMissionHD != null)
        {
            eV.WorldManager.Instance.AddSceneToLoad(mission.mMissionHD);
        }
        
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuScrambleObjectives");
    }

    public void OnErrorOk()
    {
        mErrorBox.SetActive(false);
    }

    public void OnPageChanged(int pageId)
    {
    }
    void DisableAllPageSelectionIcons()
    {
    }

    private Sprite LoadMissionThumbnail(string spriteSheetName, int sequence)
    {
        // The sequence is padded to two digits: sequence 3 gives "Scramble03", 12 gives
        // "Scramble12", and 123 gives "Scramble123".
        string partialName = "Scramble" + sequence.ToString("00");
        return eV.SpriteHelpers.LoadFromSheetResource(spriteSheetName, partialName);
    }
}
