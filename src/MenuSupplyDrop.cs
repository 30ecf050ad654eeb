/*
 * Runs the supply-drop screen in the hangar: the player spends a drop, picks one of three crates,
 * and sees one winning prize beside two losing ones. A small state machine (mState, set through
 * ChangeState or GetMoreSupplyDrops and applied by RefreshInterface) decides which buttons and
 * panels are shown. The sequence is RequestDrop, the timed CoRequestDrop, a crate button
 * (OnDrop1–3), OnDropped, ShowResults and finally OnCollect back to idle. Prizes are weighted
 * random picks from the purchasable list loaded in Awake: GetRandomCategory picks the winning
 * category and CalcRandomItem picks an item by its drop contribution.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using eV;

public class MenuSupplyDrop : MenuBaseGame
{
    private enum STATE
    {
        ST_IDLE,
        ST_BUYMORE,
        ST_CHOOSECRATE,
        ST_RESULTS,
    }

    /// <summary>
    /// Values are compared against PurchasablesInfo.mDropCategory, so they have to match the
    /// numbers stored in the purchasable database.
    /// </summary>
    private enum PRIZE_CAT
    {
        SILVER = 1,
        UPGRADE = 2,
        PLANE = 3,
    }

    [Header("Buy More Drops Dialog")]
    public TextMeshProUGUI mTxtBronzeTitle;
    public TextMeshProUGUI mTxtSilverTitle;
    public TextMeshProUGUI mTxtGoldTitle;
    public TextMeshProUGUI mTxtBronzePrice;
    public TextMeshProUGUI mTxtSilverPrice;
    public TextMeshProUGUI mTxtGoldPrice;
    public TextMeshProUGUI mTxtNumDrops;
    public GameObject mBtnRequestDrop;
    public GameObject mBtnCollect;
    public GameObject mBtnGetMoreDrops;
    public string mMsgBegin;
    public GameObject mGroupDrops;
    public GameObject mGroupCrateButtons;
    /// <summary>
    /// Invoked only on a successful pack purchase in BuySupplyDrop, after the new drop count has
    /// been saved.
    /// </summary>
    public UnityEvent mOnPurchaseSuccess;

    /// <summary>
    /// This menu's own copy of the purchasable database, loaded once in Awake and used for every
    /// prize roll, name lookup and tier scan here.
    /// </summary>
    private PurchasablesInfoList mPurchasableInfoList;
    private string mNextMenu = string.Empty;
    private const int MAX_CONTRIB = 50; 

    /// <summary>
    /// Result of the latest CalcDropItems: the prize that was granted, and the two items from the
    /// other categories that are only displayed.
    /// </summary>
    private PurchasablesInfo mWinningInfo; 
    private PurchasablesInfo[] mLosingInfos = new PurchasablesInfo[2];

    /// <summary>
    /// Reveal widgets indexed by crate position 0–2, matching mChoice; each position has a win and
    /// a lose variant, and TurnOfWinner leaves only one of them visible.
    /// </summary>
    public UiSupplyDropItem[] mLostGo = new UiSupplyDropItem[3];
    public UiSupplyDropItem[] mWinGo = new UiSupplyDropItem[3];

    private STATE mState;
    /// <summary>
    /// Crate position set by OnDrop1/2/3 (0, 1 or 2). It only decides where the winner is
    /// displayed, because the prize is rolled afterwards in ShowResults.
    /// </summary>
    private int mChoice;

    public override void Awake()
    {
        base.Awake();
        mPurchasableInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
    }

    public override void Start()
    {
        base.Start();
        RefreshDrops();
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();

        game.EnableBackgroundScene(true);
        game.SetHangarCameraMode(GameLogic.HangarCamMode.SUPPLY_PLANE);
        mState = STATE.ST_IDLE;
        RefreshDrops();
        RefreshInterface();
    }

    public override void CloseInitiate()
    {
        base.CloseInitiate();
        game.SetHangarCameraMode(GameLogic.HangarCamMode.HANGAR);
    }

    /// <summary>
    /// Does nothing when no drops are left; the drop is only deducted later in OnDropped, once a
    /// crate has been picked.
    /// </summary>
    public void RequestDrop()
    {
        if (game.Profile.GetDrops() > 0)
        {
            StartCoroutine(CoRequestDrop());
        }
    }

    private IEnumerator CoRequestDrop()
    {
        MsgCrateReset.Send();

        mBtnRequestDrop.SetActive(false);
        game.LaunchHangarCrates();
        GameObjectTools.SetFirstChildActive("SupplyCrates", true);

        // Waits 2.25 seconds of scaled time for the crate launch before enabling crate selection;
        // WaitForSeconds does not advance while Time.timeScale is 0.
        yield return new WaitForSeconds(2.25f);
        ChangeState(STATE.ST_CHOOSECRATE);
        game.SetHangarCameraMode(GameLogic.HangarCamMode.SUPPLY_CRATES);
    }

    /// <summary>
    /// Pops this menu first and then, if SetNextMenu gave a name, pushes that menu in its place;
    /// mNextMenu is not cleared, so every later back repeats the same push.
    /// </summary>
    public void OnBack()
    {
        MenuManager.Instance.Pop();
        
        if (mNextMenu != string.Empty)
        {
            MenuManager.Instance.Push(mNextMenu);
        }
    }

    public void OnCameraPlane()
    {
        game.SetHangarCameraMode(GameLogic.HangarCamMode.SUPPLY_PLANE);
    }

    public void OnCameraCrates()
    {
        game.SetHangarCameraMode(GameLogic.HangarCamMode.SUPPLY_CRATES);
    }

    public void OnCameraHangar()
    {
        game.SetHangarCameraMode(GameLogic.HangarCamMode.HANGAR);
    }

    public void SetNextMenu( string nextMenu )
    {
        mNextMenu = nextMenu;
    }

    private void RefreshDrops()
    {
        if( mTxtNumDrops != null )
        {
            mTxtNumDrops.text = "" + game.Profile.GetDrops();
        }
    }

    /// <summary>
    /// Rolls the prize category, picks the winning item and grants it to the profile immediately,
    /// then picks the two losing items from the other two categories.
    /// </summary>
    private void CalcDropItems()
    {
        PRIZE_CAT winningCategory = GetRandomCategory();

        mWinningInfo = CalcRandomItem((int) winningCategory );

        // Consumable prizes add gold and multiplier-scaled silver straight to the profile;
        // anything else is recorded as owned by its UUID.
        if (mWinningInfo.mConsumable)
        {
            game.Profile.IncGold(mWinningInfo.mAwardGold);
            game.Profile.IncSilver(game.CalcMultipliedValue(mWinningInfo.mAwardSilver));
        }
        else
        {
            game.Profile.AddPurchasable(mWinningInfo.mUUID, false);
        }
        MsgProfileChanged.Send();

        // Coin flip that chooses which of the two losing picks is limited to MAX_CONTRIB (50);
        // exactly one of them is capped and the other may be any item of its category. Example:
        // firstTiered true with a PLANE winner caps the SILVER loser but not the UPGRADE loser.
        bool firstTiered = UnityEngine.Random.Range(0, 2) == 0;

        // Silver = left or right warden
        if (winningCategory == PRIZE_CAT.SILVER)
        {
            mLosingInfos[0] = CalcRandomItem((int)PRIZE_CAT.UPGRADE, firstTiered ? MAX_CONTRIB : int.MaxValue);
            mLosingInfos[1] = CalcRandomItem((int)PRIZE_CAT.PLANE, firstTiered ? int.MaxValue : MAX_CONTRIB);
        }
        // upgrade = silver or warden
        else if (winningCategory == PRIZE_CAT.UPGRADE)
        {
            mLosingInfos[0] = CalcRandomItem((int)PRIZE_CAT.SILVER, firstTiered ? MAX_CONTRIB : int.MaxValue);
            mLosingInfos[1] = CalcRandomItem((int)PRIZE_CAT.PLANE, firstTiered ? int.MaxValue : MAX_CONTRIB);
        }
        // warden = silver or upgrade
        else
        {
            mLosingInfos[0] = CalcRandomItem((int)PRIZE_CAT.SILVER, firstTiered ? MAX_CONTRIB : int.MaxValue);
            mLosingInfos[1] = CalcRandomItem((int)PRIZE_CAT.UPGRADE, firstTiered ? int.MaxValue : MAX_CONTRIB);
        }
    }

    /// <summary>
    /// Weighted pick: each entry that passes the category and cap filter weighs as much as its
    /// mDropContribution. The integer Random.Range excludes its upper bound, so the +1 makes the
    /// roll run from 0 to the total inclusive. The first entry whose running sum reaches the roll
    /// wins. Example: contributions 10 and 30 give a roll of 0–40; rolls 0–10 return the first
    /// entry and 11–40 the second. Returns null when no entry matches.
    /// </summary>
    private PurchasablesInfo CalcRandomItem(int category, int maxContribution = int.MaxValue )
    {
        int totContribution = 0;

        totContribution = CalcContribution(category, maxContribution);

        int rndChoice = UnityEngine.Random.Range(0, totContribution + 1);
        totContribution = 0;

        // find the item we landed on in the random list
        for (int i = 0; i < mPurchasableInfoList.GetNumItems(); i++)
        {
            PurchasablesInfo candidate = mPurchasableInfoList.GetItem(i);

            // check category and max contribution (used to prevent the losing crates from awarding the very best items)
            if (candidate.mDropCategory == category && candidate.mDropContribution <= maxContribution )
            {
                totContribution += candidate.mDropContribution;

                if (totContribution >= rndChoice)
                {
                    return candidate;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same filter as CalcRandomItem, so the roll range there lines up with the running
    /// sums its loop builds.
    /// </summary>
    private int CalcContribution(int category, int maxContribution = int.MaxValue)
    {
        int totContribution = 0;

        // Calculate the total contributions.
        for (int i = 0; i < mPurchasableInfoList.GetNumItems(); i++)
        {
            PurchasablesInfo candidate = mPurchasableInfoList.GetItem(i);

            // check category and max contribution (used to prevent the losing crates from awarding the very best items)
            if (candidate.mDropCategory == category && candidate.mDropContribution <= maxContribution)
            {
                totContribution += candidate.mDropContribution;
            }
        }

        return totContribution;
    }

    public void OnCollect()
    {
        ChangeState(STATE.ST_IDLE);
    }

    /// <summary>
    /// Shared by the three crate buttons once mChoice is set. ChangeState to ST_RESULTS runs
    /// ShowResults, which grants the prize, so the SaveProfile at the end stores both the spent
    /// drop and the award.
    /// </summary>
    private void OnDropped()
    {
        MsgCrateOpened.Send(mChoice);
        game.Profile.DecDrops(1);
        ChangeState(STATE.ST_RESULTS);
        RefreshDrops();
        MsgProfileChanged.Send();
        game.SaveProfile(true);
    }

    public void OnDrop1()
    {
        mChoice = 0;
        OnDropped();
    }

    public void OnDrop2()
    {
        mChoice = 1;
        OnDropped();
    }

    public void OnDrop3()
    {
        mChoice = 2;
        OnDropped();
    }

    /// <summary>
    /// Child entries (mParentUUID above 0) take their parent's name, or an empty string if the
    /// parent is not in the list; top-level entries use their own name.
    /// </summary>
    private string CalcPurchName(PurchasablesInfo info)
    {
        string name = string.Empty;

        if (info.mParentUUID > 0)
        {
            PurchasablesInfo parentInfo = mPurchasableInfoList.FindItemByUuid(info.mParentUUID);

            if (parentInfo != null)
            {
                name += parentInfo.mName;
            }
        }
        else
        {
            name += info.mName;
        }

        return name;
    }

    private void RefreshInterface()
    {
        switch (mState)
        {
            case STATE.ST_IDLE: ShowIdle(); break;
            case STATE.ST_BUYMORE: ShowBuyMore(); break;
            case STATE.ST_CHOOSECRATE: ShowChoosing();  break;
            case STATE.ST_RESULTS: ShowResults(); break;
        }
        
    }

    private void ChangeState(STATE newState)
    {
        mState = newState;
        RefreshInterface();  
    }

    /// <summary>
    /// Shows the buy panel and fills its three title/price pairs from supply-drop pack entries with
    /// sort order 0, 1 or 2. Other sort orders are ignored, and a later entry with the same order
    /// overwrites an earlier one.
    /// </summary>
    private void ShowBuyMore()
    {
        mBtnGetMoreDrops.SetActive(false);
        mGroupDrops.SetActive(true);
        for (int i = 0; i < mPurchasableInfoList.GetNumItems(); i++)
        {
            PurchasablesInfo info = mPurchasableInfoList.GetItem(i);
            if (info.mCategory == (int)ePurchasableCategories.SUPPLY_DROP_PACKS)
            {
                switch (info.mSortOrder)
                {
                    case 0:
                        mTxtBronzeTitle.text = info.mName;
                        mTxtBronzePrice.text = "" + info.mGold;
                        break;
                    case 1:
                        mTxtSilverTitle.text = info.mName;
                        mTxtSilverPrice.text = "" + info.mGold;
                        break;
                    case 2:
                        mTxtGoldTitle.text = info.mName;
                        mTxtGoldPrice.text = "" + info.mGold;
                        break;
                }
            }
        }
    }

    private void ShowChoosing()
    {
        mGroupCrateButtons.SetActive(true);
        mGroupDrops.SetActive(false);
        mBtnRequestDrop.SetActive(false);
    }

    /// <summary>
    /// Moves the camera back to the plane and hides every panel and all six reveal widgets. It then
    /// shows either the request button or the get-more button, depending on whether any drops
    /// remain.
    /// </summary>
    private void ShowIdle()
    {
        OnCameraPlane();

        mGroupCrateButtons.SetActive(false);
        mGroupDrops.SetActive(false);
        mBtnCollect.SetActive(false);
        HideBuyMoreDrops();

        if (game.Profile.GetDrops() > 0)
        {
            mBtnRequestDrop.SetActive(true);
            mBtnGetMoreDrops.SetActive(false);
        }
        else
        {
            mBtnRequestDrop.SetActive(false);
            mBtnGetMoreDrops.SetActive(true);
        }

        for (int i = 0; i < 3; ++i)
        {
            mWinGo[i].gameObject.SetActive(false);
            mLostGo[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// DETERMINE MAX TIER AVAILABLE BASED ON WHAT PLAYER HAS RIGHT NOW:
    /// </summary>
    private int GetMaxAvail(PurchasablesInfo winningInfo)
    {
        // Scans every list entry below the PROGRESS category that shares the prize's parent UUID
        // and category, whatever the profile owns, and returns the highest mSortOrder plus one.
        // Example: siblings with orders 0, 1 and 2 give 3; if no sibling is above 0, the result is
        // 1.
        int curTier = 0;

        //DETERMINE MAX TIER AVAILABLE BASED ON WHAT PLAYER HAS RIGHT NOW:
        for (int i = 0; i < mPurchasableInfoList.GetNumItems(); i++)
        {
            PurchasablesInfo info = mPurchasableInfoList.GetItem(i);

            if (info.mCategory >= (int)ePurchasableCategories.PROGRESS)
                continue;

            if ((info.mParentUUID == winningInfo.mParentUUID) && (info.mCategory == winningInfo.mCategory))
            {
                if (info.mSortOrder > curTier)
                {
                    curTier = info.mSortOrder;
                }
            }
        }

        // Max will be one more than our current:
        return (curTier + 1);
    }

    /// <summary>
    /// Shortfalls push either a notification or the gold store, showing the missing amount. ERROR
    /// does nothing. SUCCESS and any unlisted result grant the pack's mAwardDrops, save, report the
    /// purchase and return the screen to the request-drop layout.
    /// </summary>
    public void BuySupplyDrop(int uuid)
    {
        int missingValue = 0;

        GameLogic.PURCHASE_RESULT result = game.TryPurchaseItem((uint)uuid, out missingValue);
        switch (result)
        {
            case GameLogic.PURCHASE_RESULT.SHORT_SILVER:
                {
                    MenuRoot root = MenuManager.Instance.Push("MenuDialogNotification");
                    MenuDialogNotification notification = (MenuDialogNotification)root.Menu;
                    notification.SetText("You need <b><color=white><size=24>" + FloatExtension.ToStrCommas(missingValue) + "</size></color></b> more silver. " +
                        " Complete more mission objectives or play scramble mode to earn silver. \n\n" +
                        " Rank up to earn even more!");
                    notification.SetButtonText("Scramble");
                    notification.SetNextMenu("MenuScramble");
                }
                break;
            case GameLogic.PURCHASE_RESULT.SHORT_GOLD:
                {
                    MenuRoot root = MenuManager.Instance.Push("MenuBuyGold");
                    MenuBuyGold notification = (MenuBuyGold)root.Menu;
                    notification.SetText("You need <b><#FCED6AFF><size=24>" + FloatExtension.ToStrCommas(missingValue) + "</size></color></b> more gold. \n\n" +
                        " Buy some now!");
                }
                break;
            case GameLogic.PURCHASE_RESULT.ERROR:
                break;
            case GameLogic.PURCHASE_RESULT.SUCCESS:
            default:
                {
                    PurchasablesInfo info = mPurchasableInfoList.FindItemByUuid((uint)uuid);

                    game.Profile.IncDrops(info.mAwardDrops);
                    game.SaveProfile(true);
                    GameServices.Instance.StoreBuyDrops(info.mAwardDrops, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());

                    mBtnGetMoreDrops.SetActive(false);
                    mBtnRequestDrop.SetActive(true);
                    RefreshDrops();
                    HideBuyMoreDrops();
                    MsgProfileChanged.Send();

                    if (mOnPurchaseSuccess != null)
                    {
                        mOnPurchaseSuccess.Invoke();
                    }
                }
                break;
        }
    }

    private void HideBuyMoreDrops()
    {
        mGroupDrops.SetActive(false);
    }

    public void GetMoreSupplyDrops()
    {
        mState = STATE.ST_BUYMORE;
        RefreshInterface();
    }

    /// <summary>
    /// Reached through ChangeState(ST_RESULTS). Rolls and grants the prize via CalcDropItems, logs
    /// the opening with the chosen crate and the winning UUID, then reveals the winner at mChoice
    /// and the two losers in the other positions.
    /// </summary>
    public void ShowResults( )
    {
        CalcDropItems();

        // track this as an analytics event 
        GameServices.Instance.StoreOpenCrate(mChoice, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars(), mWinningInfo.mUUID );
        
        mGroupCrateButtons.SetActive(false);

        // Either 0 or 1, and swaps which losing item goes into which remaining slot. Example:
        // mChoice 1 with randIndex 1 puts mLosingInfos[1] in slot 0 and mLosingInfos[0] in slot 2;
        // randIndex 0 reverses them.
        int randIndex = UnityEngine.Random.Range(0, 2);

        // This is the result our winning info will show 
        Sprite winningSprite = SpriteHelpers.LoadFromSheetResource(mWinningInfo.mDropSpriteSheet, mWinningInfo.mDropSprite);
        switch (mChoice)
        {
            case 0:
                {
                    ShowWinCrateReveal(0, mWinningInfo);
                    ShowLoseCrateReveal(1, mLosingInfos[(randIndex==1?1:0)]);
                    ShowLoseCrateReveal(2, mLosingInfos[(randIndex == 1 ? 0 : 1)]);

                    // The reveal calls turned on the win widget in one slot and the lose widgets
                    // in the others; these calls leave only the matching widget of each pair
                    // visible.
                    TurnOfWinner(0, true);
                    TurnOfWinner(1, false);
                    TurnOfWinner(2, false);
                }
                break;
            case 1:
                {
                    ShowWinCrateReveal(1, mWinningInfo);
                    ShowLoseCrateReveal(0, mLosingInfos[(randIndex == 1 ? 1 : 0)]);
                    ShowLoseCrateReveal(2, mLosingInfos[(randIndex == 1 ? 0 : 1)]);

                    TurnOfWinner(0, false);
                    TurnOfWinner(1, true);
                    TurnOfWinner(2, false);
                }
                break;
            case 2:
                {
                    ShowWinCrateReveal(2, mWinningInfo);
                    ShowLoseCrateReveal(0, mLosingInfos[(randIndex == 1 ? 1 : 0)]);
                    ShowLoseCrateReveal(1, mLosingInfos[(randIndex == 1 ? 0 : 1)]);

                    TurnOfWinner(0, false);
                    TurnOfWinner(1, false);
                    TurnOfWinner(2, true);
                }
                break;
        }

        mGroupDrops.SetActive(false);
        mBtnCollect.SetActive(true);
    }

    private void TurnOfWinner(int id, bool on)
    {
        mWinGo[id].gameObject.SetActive(on);
        mLostGo[id].gameObject.SetActive(!on);
    }

    /// <summary>
    /// Silver shows the base and the multiplied amount, upgrades show the GetMaxAvail tier next to
    /// the item's own sort order, and planes show name and sprite. Any other category value leaves
    /// the widget active but unfilled.
    /// </summary>
    private void ShowWinCrateReveal(int pos, PurchasablesInfo pi)
    {
        mWinGo[pos].gameObject.SetActive(true);

        switch (pi.mDropCategory)
        {
            case (int)PRIZE_CAT.SILVER:
                mWinGo[pos].ShowSilverWin( CalcPurchName(pi), pi.mAwardSilver, game.CalcMultipliedValue( pi.mAwardSilver ), SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;

            case (int)PRIZE_CAT.UPGRADE:
                //DETERMINE MAX TIER AVAILABLE BASED ON WHAT PLAYER HAS RIGHT NOW:
                int curTier = GetMaxAvail(pi);
                mWinGo[pos].ShowUpgrade(CalcPurchName(pi), pi.mName, curTier, pi.mSortOrder, SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;

            case (int)PRIZE_CAT.PLANE:
                mWinGo[pos].ShowPlane(CalcPurchName(pi), SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;
        }
    }

    /// <summary>
    /// Same layout as ShowWinCrateReveal, but on the lose widgets, and silver shows only the
    /// multiplied amount.
    /// </summary>
    private void ShowLoseCrateReveal(int pos, PurchasablesInfo pi)
    {
        mLostGo[pos].gameObject.SetActive(true);

        switch (pi.mDropCategory)
        {
            case (int)PRIZE_CAT.SILVER:
                mLostGo[pos].ShowSilverLose(CalcPurchName(pi), game.CalcMultipliedValue(pi.mAwardSilver), SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;

            case (int)PRIZE_CAT.UPGRADE:

                //DETERMINE MAX TIER AVAILABLE BASED ON WHAT PLAYER HAS RIGHT NOW:
                int curTier = GetMaxAvail(pi);
                mLostGo[pos].ShowUpgrade(CalcPurchName(pi), pi.mName, curTier, pi.mSortOrder, SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;

            case (int)PRIZE_CAT.PLANE:
                mLostGo[pos].ShowPlane(CalcPurchName(pi), SpriteHelpers.LoadFromSheetResource(pi.mDropSpriteSheet, pi.mDropSprite));
                break;
        }
    }

    /// <summary>
    /// The roll is 0–99 because the integer Range excludes 100: 0–4 gives PLANE, 5–44 gives UPGRADE
    /// and 45–99 gives SILVER.
    /// </summary>
    private PRIZE_CAT GetRandomCategory()
    {
        int probablityRoll = UnityEngine.Random.Range(0, 100);

        // Plane will occur 5% of the time 
        int silverProbOffset = 5;  // divide by 100 = %

        // Upgrade will occur 40% of the time.
        int upgradeProbOffset = 40;  // divide by 100 = %

        // Silver the rest of the time
        int planeProb = 55;   // divide by 100 = %

        // CHOOSE TYPE OF PRIZE:
        if (probablityRoll < silverProbOffset)
        {
            return PRIZE_CAT.PLANE;
        }
        else if (probablityRoll < (silverProbOffset + upgradeProbOffset))
        {
            return PRIZE_CAT.UPGRADE;
        }
        else
        {
            return PRIZE_CAT.SILVER;
        }
    }
}
