/*
 * Lists the upgrade categories for the current aircraft, shows the best owned item and the next
 * tier's price for each, and buys that next tier with silver or gold. RefreshInterface runs when
 * the menu finishes opening and after every purchase attempt. It finds the owned item with the
 * highest sort order per category, then ShowCategory fills mBestOwned and mNextAvail and sets up
 * each category button. Tapping a category calls ShowUpgradInfo, which opens the confirmation
 * group for that category's next item and stores the category in mCurCat for the confirm handlers.
 * Mission category requirements gate the fly button and the no-play warning.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using com.ootii.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using TMPro;


public class MenuUpgrades : MenuBaseGame
{
    public Transform mContent;
    public eVScrollRect2 mScrollRect2;
    /// <summary>
    /// Shown by ActivateInput when some required category has nothing owned and nothing affordable.
    /// </summary>
    public GameObject mGoNoPlayWarning;

    [Header("Top Panel")]
    [Header("Category Buttons")]
    public UiUpgradeButton mUiUpgradeEngine;
    public UiUpgradeButton mUiUpgradeArmor;
    public UiUpgradeButton mUiUpgradeGuns;
    public UiUpgradeButton mUiUpgradeBombs;
    public UiUpgradeButton mUiUpgradeRadio;
    public UiUpgradeButton mUiUpgradeRadar;
    public UiUpgradeButton mUiUpgradeRockets;
    public UiUpgradeButton mUiUpgradeTorpedos;
    public UiUpgradeButton mUiUpgradeDepthCharges;
    public UiUpgradeButton mUiUpgradeCamera;
    public GameObject mBtnFly;
    public GameObject mBtnLocked;
    public TextMeshProUGUI mTxtLocked;

 
    [Header("Upgrade Info")]
    public GameObject mConfirmGroup;
    public ConfirmationBox mConfirmBoxNext;
    public ConfirmationBox mConfirmBoxCur;

    public GameObject mUpgradePlus;
    public GameObject mBtnCurrentItemClose;

    public UnityEvent mOnPurchaseSuccess;
    private PurchasablesInfoList mPurchaseList;

    /// <summary>
    /// Per-category slots, indexed by the integer category value and rewritten by ShowCategory on
    /// each refresh. The 29 slots cover category values 0 to 28.
    /// </summary>
    private PurchasablesInfo[] mNextAvail = new PurchasablesInfo[29];
    private PurchasablesInfo[] mBestOwned = new PurchasablesInfo[29];
    private MissionInfoList mMissionList;

    private Color mSilverColor = Color.white;
    /// <summary>
    /// The same color as the #FCED6AFF tag in the gold shortfall text.
    /// </summary>
    private Color mGoldColor = new Color(252f / 255f, 237f / 255f, 106f / 255f, 1f);

    /// <summary>
    /// Category whose confirmation box is open. Both confirm handlers read mNextAvail at this
    /// index.
    /// </summary>
    private int mCurCat;
    /// <summary>
    /// A required category found with nothing owned in RefreshInterface; OnLocked opens its info
    /// box.
    /// </summary>
    private PurchasablesInfo.CATEGORIES mCurReqCat;


    
    public override void Awake()
    {
        base.Awake();

        mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        mMissionList = MissionInfoList.CreateFromResource("Databases/Missions");
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();
        mScrollRect2.SetUiScale(transform.localScale.x);
    }
	
    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(true);
        RefreshInterface();
	}

    public override void ActivateInput()
    {
        base.ActivateInput();

        // Checked on every input activation, so balances changed elsewhere are taken into account.
        if (!AnyUpgradesAvailToPlay())
        {
            ShowNoPlayWarning(true);
        }
        else
        {
            ShowNoPlayWarning(false);
        }
    }

    /// <summary>
    /// Returns true when the mission has no requirements. Otherwise, every required category needs
    /// one item for this aircraft that is owned or whose silver or gold price the matching balance
    /// covers; one category with none makes the result false. Example: GUNS is required, its only
    /// item costs 500 silver, the player has 300 and owns none, so the result is false. An item
    /// with neither price counts only if owned.
    /// </summary>
    bool AnyUpgradesAvailToPlay()
    {
        bool foundOneInCat = false;
        MissionInfo missionReq = game.CurMissionInfo;
        if (missionReq.mCatReq == null)
            return true;

        foreach (int cat in missionReq.mCatReq)
        {
            foundOneInCat = false;
            for (int i = 0; i < mPurchaseList.GetNumItems(); i++)
            {
                PurchasablesInfo state = mPurchaseList.GetItem(i);
                if (state.mParentUUID != game.CurAircraftInfo.mUUID)
                    continue;
                if (state.mCategory != cat)
                    continue;
                

                if (game.Profile.HasPurchasable(state.mUUID))
                {
                    foundOneInCat = true;
                    break;
                }
                if (state.mSilver > 0)
                {
                    if (game.Profile.GetSilver() >= state.mSilver)
                    {
                        foundOneInCat = true;
                        break;
                    }
                }
                if (state.mGold > 0)
                {
                    if (game.Profile.GetGold() >= state.mGold)
                    {
                        foundOneInCat = true;
                        break;
                    }
                }
            }
            if (!foundOneInCat )
            {
                return false;
            }
        }
        return true;
    }

    
    void RefreshInterface()
    {
        // An item counts as owned when the profile returns a Purchaseable for it. The highest
        // mSortOrder is kept, so owning tiers 0 and 2 keeps tier 2.
        PurchasablesInfo[] categoryBest = new PurchasablesInfo[29];
        List<Purchaseable> purchaseableList = new List<Purchaseable>();

        for (int i = 0; i < mPurchaseList.GetNumItems(); i++)
        {
            PurchasablesInfo state = mPurchaseList.GetItem(i);
            if (state.mParentUUID != game.CurAircraftInfo.mUUID)
                continue;

            Purchaseable purchaseable = game.Profile.GetPurchasable(state.mUUID);
            if (purchaseable == null)
                continue;

            if (categoryBest[state.mCategory] == null)
            {
                categoryBest[state.mCategory] = state;
            }
            else
            {
                if (state.mSortOrder > categoryBest[state.mCategory].mSortOrder)
                {
                    categoryBest[state.mCategory] = state;
                }
            }
            // Unseen items are collected here and flagged seen only at the end. ShowCategory has
            // already read the flag for the star display by then, so a new item is marked on one
            // refresh.
            if (!purchaseable.seen)
            {
                purchaseableList.Add(purchaseable);
            }
        }
        // Each ShowCategory call adds 1 for a visible category and 0 for a hidden one.
        int totalCats = 0;

        
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.ENGINES], (int)PurchasablesInfo.CATEGORIES.ENGINES, mUiUpgradeEngine);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.ARMOR], (int)PurchasablesInfo.CATEGORIES.ARMOR, mUiUpgradeArmor);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.GUNS], (int)PurchasablesInfo.CATEGORIES.GUNS, mUiUpgradeGuns);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.BOMBS], (int)PurchasablesInfo.CATEGORIES.BOMBS, mUiUpgradeBombs);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.CAMERA], (int)PurchasablesInfo.CATEGORIES.CAMERA, mUiUpgradeCamera);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.ROCKETS], (int)PurchasablesInfo.CATEGORIES.ROCKETS, mUiUpgradeRockets);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.TORPEDOS], (int)PurchasablesInfo.CATEGORIES.TORPEDOS, mUiUpgradeTorpedos);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES], (int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES, mUiUpgradeDepthCharges);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.RADAR], (int)PurchasablesInfo.CATEGORIES.RADAR, mUiUpgradeRadar);
        totalCats += ShowCategory(categoryBest[(int)PurchasablesInfo.CATEGORIES.RADIO], (int)PurchasablesInfo.CATEGORIES.RADIO, mUiUpgradeRadio);
        
        // Scroll pages beyond the first five categories. With 8 visible categories the count is 3;
        // with 4 it is 0.
        int requiredVisiblePages = totalCats - 5;
        if (requiredVisiblePages < 0)
            requiredVisiblePages = 0;
        mScrollRect2.mNumPages = requiredVisiblePages;

        MissionInfo missionReq = game.CurMissionInfo;
        // Fly is enabled by default. Any required category with nothing owned swaps in the locked
        // button. If several are missing, mCurReqCat and the text end on the last one in mCatReq
        // order.
        mBtnFly.SetActive(true);
        mBtnLocked.SetActive(false);
        if (missionReq.mCatReq != null)
        {
            foreach (int cat in missionReq.mCatReq)
            { 
                if (categoryBest[cat] == null)
                {
                    mBtnFly.SetActive(false);
                    mBtnLocked.SetActive(true);
                    mCurReqCat = (PurchasablesInfo.CATEGORIES)cat;
                    // A category with no case here keeps whatever text the label already had.
                    switch (mCurReqCat)
                    {
                        case PurchasablesInfo.CATEGORIES.GUNS:
                            mTxtLocked.text = "Purchase Guns To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.BOMBS:
                            mTxtLocked.text = "Purchase Bombs To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.DROPS:
                            mTxtLocked.text = "Purchase Drops To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.ENGINES:
                            mTxtLocked.text = "Purchase Engines To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.ARMOR:
                            mTxtLocked.text = "Purchase Armor To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.RADAR:
                            mTxtLocked.text = "Purchase Radar To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.RADIO:
                            mTxtLocked.text = "Purchase Radio To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.ROCKETS:
                            mTxtLocked.text = "Purchase Rockets To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.TORPEDOS:
                            mTxtLocked.text = "Purchase Torpedos To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.DEPTHCHARGES:
                            mTxtLocked.text = "Purchase DepthCharges To Continue";
                            break;
                        case PurchasablesInfo.CATEGORIES.CAMERA:
                            mTxtLocked.text = "Purchase Camera To Continue";
                            break;
                        default:
                            break;
                    }

                }
            }
        }


        foreach (Purchaseable p in purchaseableList)
        {
            p.seen = true;
        }
    }
    public void OnLocked()
    {
        ShowUpgradInfo((int)mCurReqCat);
    }
    /// <summary>
    /// Scans this aircraft's items in the given category. highestAvailable ends on the largest
    /// mSortOrder. The next tier is sort order 0 when nothing is owned, otherwise the owned sort
    /// order plus 1. Example: with tiers 0 to 2 and tier 1 owned, the next tier is 2. With tier 2
    /// owned it is null, so the button shows no price and ShowUpgradInfo ignores the tap. Both
    /// slots are written before the empty check, so a category with no items leaves null in
    /// mNextAvail. Returns 1 when the button is shown and 0 when it is hidden.
    /// </summary>
    public int ShowCategory(PurchasablesInfo bestOwned, int category, UiUpgradeButton button = null)
    {
        bool foundItems = false;
        bool seen = true;
        int ownedOrdinal = -1;
        PurchasablesInfo highestAvailable = null;
        PurchasablesInfo nextAvaulable = null;

        for (int i = 0; i < mPurchaseList.GetNumItems(); i++)
        {
            PurchasablesInfo state = mPurchaseList.GetItem(i);
            if (state.mParentUUID != game.CurAircraftInfo.mUUID)
                continue;
            if (state.mCategory != category)
                continue;

            if (highestAvailable == null)
                highestAvailable = state;
            if (bestOwned == null)
            {
                if (state.mSortOrder == 0)
                    nextAvaulable = state;
            }
            else if (state.mSortOrder == bestOwned.mSortOrder + 1)
                nextAvaulable = state;

            if (state.mSortOrder > highestAvailable.mSortOrder)
                highestAvailable = state;

            foundItems = true;
        }

        mBestOwned[category] = bestOwned;
        mNextAvail[category] = nextAvaulable;

        if (!foundItems || highestAvailable == null)
        {
            HideButton(button);
            return (0);
        }
        ShowButton(button);
        if (bestOwned != null)
        {
            // ownedOrdinal stays -1 when nothing is owned and is the owned sort order otherwise.
            // seen stays true when nothing is owned.
            ownedOrdinal = bestOwned.mSortOrder;
            Purchaseable purchaseable = game.Profile.GetPurchasable(bestOwned.mUUID);
            if (purchaseable != null)
                seen = purchaseable.seen;
        }

        mScrollRect2.CacheChildObjects();
        SetupButtonDisplay(button, category, bestOwned, ownedOrdinal, highestAvailable.mSortOrder, nextAvaulable, seen);

        return (1);
    }

    public void OnBack()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuAircraftSelect");
    }

    public void OnSelect()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuAircraftSelect");
    }

    void HideButton(UiUpgradeButton button)
    {
        if (button == null)
            return;
        button.gameObject.SetActive(false);
    }

    void ShowButton(UiUpgradeButton button)
    {
        button.gameObject.SetActive(true);
    }
    /// <summary>
    /// numOwned and numAvail are sort orders, not counts. Owning tier 1 of tiers 0 to 3 passes 1
    /// and 3. Both prices are hidden first, then silver and gold are each shown when the next
    /// item's price is above zero, so both can appear. Nothing is shown when there is no next tier.
    /// </summary>
    void SetupButtonDisplay(UiUpgradeButton button, int category, PurchasablesInfo bestOwned, int numOwned, int numAvail, PurchasablesInfo nextAvail, bool seen)
    {
        button.SetupStarDisplay(numOwned, numAvail, seen);

        if (bestOwned != null)
        {
            button.SetShortName(bestOwned.mShortName);
        }
        else
        {
            // Placeholder name when nothing is owned. Engines read "Base Engine" while the other
            // categories read "No ...".
            switch (category)
            {
                case (int)PurchasablesInfo.CATEGORIES.ARMOR:
                    button.SetShortName("No Armor");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.BOMBS:
                    button.SetShortName("No Bombs");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.CAMERA:
                    button.SetShortName("No Camera");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES:
                    button.SetShortName("No Depth Charges");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.ENGINES:
                    button.SetShortName("Base Engine");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.GUNS:
                    button.SetShortName("No Guns");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.RADAR:
                    button.SetShortName("No Radar");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.RADIO:
                    button.SetShortName("No Radio");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.ROCKETS:
                    button.SetShortName("No Rockets");
                    break;
                case (int)PurchasablesInfo.CATEGORIES.TORPEDOS:
                    button.SetShortName("No Torpedos");
                    break;
                default:
                    button.SetShortName(string.Empty);
                    break;
            }
        }

        button.HideGoldSilver();
        if (nextAvail == null)
            return;
        if (nextAvail.mSilver > 0)
        {
            button.ShowSilver();
            button.SetSilverPrice(FloatExtension.ToStrCommas(nextAvail.mSilver));
        }
        if (nextAvail.mGold > 0)
        {
            button.ShowGold();
            button.SetGoldPrice(FloatExtension.ToStrCommas(nextAvail.mGold));
        }
    }
    public void OnEngines()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.ENGINES);
    }
    public void OnArmor()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.ARMOR);
    }
    public void OnGuns()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.GUNS);
    }
    public void OnBombs()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.BOMBS);
    }
    public void OnRockets()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.ROCKETS);
    }
    public void OnTorpedos()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.TORPEDOS);
    }
    public void OnDepthCharges()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES);
    }
    public void OnCameras()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.CAMERA);
    }
    public void OnSpecial1()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.RADAR);
    }
    
    public void OnSpecial2()
    {
        ShowUpgradInfo((int)PurchasablesInfo.CATEGORIES.RADIO);
    }

    /// <summary>
    /// Taps that end a scroll drag are ignored, and a category with no next tier opens nothing.
    /// </summary>
    public void ShowUpgradInfo(int cat)
    {
        if (mScrollRect2.IsDragging())
            return;

        if (mNextAvail[cat] == null)
            return;

        mConfirmGroup.SetActive(true);
        mConfirmBoxNext.gameObject.SetActive(false);
        mConfirmBoxCur.gameObject.SetActive(false);

        mUpgradePlus.SetActive(false);
        mBtnCurrentItemClose.SetActive(true);
        // The current-item box and the plus marker appear only when something in the category is
        // owned.
        if (mBestOwned[cat] != null)
        {
            mConfirmBoxCur.SetTitle(mBestOwned[cat].mName);
            mConfirmBoxCur.SetDescription(mBestOwned[cat].mDescription);
            mConfirmBoxCur.gameObject.SetActive(true);
        }
        if (mBestOwned[cat] != null)
        {
            mUpgradePlus.SetActive(true);            
        }


        // Stored so the confirm handlers buy the item shown here.
        mCurCat = cat;
        mConfirmBoxNext.SetTitle(mNextAvail[cat].mName);
        mConfirmBoxNext.SetDescription(mNextAvail[cat].mDescription);
        mConfirmBoxNext.ShowSilver(false);
        mConfirmBoxNext.ShowGold(false);

        if (mNextAvail[cat].mSilver > 0)
        {
            mConfirmBoxNext.SetSilverPrice(mNextAvail[cat].mSilver);
            mConfirmBoxNext.ShowSilver(true);
        }
        if (mNextAvail[cat].mGold > 0)
        {
            mConfirmBoxNext.SetGoldPrice(mNextAvail[cat].mGold);
            mConfirmBoxNext.ShowGold(true);
        }

        mConfirmBoxNext.gameObject.SetActive(true);


        mBtnCurrentItemClose.SetActive(false);
    }

    public void OnConfirmPurchaseSilver()
    {
        int addedAmt;
        // The result code and addedAmt go to HandleConfirmPurchaseResult, which shows addedAmt as
        // the amount still needed when the purchase is refused.
        int result = game.TryPurchaseItemWithSilver(mNextAvail[mCurCat].mUUID, out addedAmt);
        HandleConfirmPurchaseResult(result, addedAmt, false);
    }

    public void OnConfirmPurchaseGold()
    {
        int addedAmt;
        int result = game.TryPurchaseItemWithGold(mNextAvail[mCurCat].mUUID, out addedAmt);
        HandleConfirmPurchaseResult(result, addedAmt, true);
    }

    /// <summary>
    /// -1 opens a silver-shortfall dialog whose button leads to MenuScramble. -2 opens the gold
    /// purchase menu with the shortfall. Any other code is treated as success. Every path then
    /// closes the confirmation group and refreshes, so mNextAvail moves on to the following tier
    /// after a purchase.
    /// </summary>
    private void HandleConfirmPurchaseResult(int res, int deltaAmt, bool useGold)
    {
        switch (res)
        {
            case -1:
                eV.MenuRoot menuRoot = MenuManager.Instance.Push("MenuDialogNotification");
                MenuDialogNotification menu = (MenuDialogNotification)menuRoot.Menu;
                menu.SetText("You need <b><color=white><size=24>" + FloatExtension.ToStrCommas(deltaAmt) + "</size></color></b> more silver.  Complete more mission objectives or play scramble mode to earn silver. \n\n Rank up to earn even more!");
                menu.SetButtonText("Scramble");
                menu.SetNextMenu("MenuScramble");
                break;
            case -2:
                menuRoot = MenuManager.Instance.Push("MenuBuyGold");
                MenuBuyGold menu2 = (MenuBuyGold)menuRoot.Menu;
                menu2.SetText("You need <b><#FCED6AFF><size=24>" + FloatExtension.ToStrCommas(deltaAmt) + "</size></color></b> more gold. \n\n Buy some now!");
                break;
            default:
                // Reports the aircraft, upgrade name, currency, and the balances and stars read
                // after the purchase call.
                GameServices.Instance.StoreBuyUpgrade(game.CurAircraftInfo.mUUID, game.CurAircraftInfo.mName, mNextAvail[mCurCat].mName, useGold, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());
                // Rebuilds the hangar aircraft's weapons so the new upgrade is applied.
                game.CreateWeapons(game.HangarAircraft, true);
                if( mOnPurchaseSuccess != null )
                	mOnPurchaseSuccess.Invoke();
                break;
        }
        HideConfirmPurchase();
        RefreshInterface();
    }

    private void HideConfirmPurchase()
    {
        mConfirmGroup.SetActive(false);
    }

    public void OnSpecial3()
    {
    }

    public void OnPurchaseBack()
    {
        mConfirmGroup.SetActive(false);
    }


    public void ShowNoPlayWarning(bool flag)
    {
        mGoNoPlayWarning.SetActive(flag);
    }

    public void OnFly()
    {
        // Saves the profile before leaving this menu.
        game.SaveProfile(true);
        MenuManager.Instance.Pop();
        // While the control style visit counter is zero, flying goes through MenuControlStyle
        // first.
        if (game.Profile.mAppNavigation.mDialogControlStyleVisits == 0)
            MenuManager.Instance.Push("MenuControlStyle");
        else
            MenuManager.Instance.Push("MenuLoadMission");
    }
}
