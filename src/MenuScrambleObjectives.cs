/*
 * Shows the objectives of game.CurMissionInfo before a scramble or free flight, and sells a
 * stackable earnings boost, the purchasable with uuid SCRAMBLE_REWARD. RefreshDisplay fills the
 * title and boost text from the profile. It reruns whenever MsgProfileChanged arrives while the
 * menu is active, and both OnIncreaseBonus and OnGiveMe20 send that message. Accept moves on to
 * aircraft selection, and back returns to the menu the mission was chosen from.
 */
using UnityEngine;
using eV;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;

public class MenuScrambleObjectives : MenuBaseGame
{
    const uint SCRAMBLE_REWARD = 27000000;

    public GameObject mRewardAnimation;

    public Button mBtnIncreaseBonus;
    public GameObject mBtnAcceptWithBonus;
    public GameObject mBtnAccept;
	public TextMeshProUGUI mTxtScramblePct;
	public TextMeshProUGUI mTxtPurchaseHeader;
	public TextMeshProUGUI mTxtPurchaseAmt;
    public Image[] mStars;
    public TextMeshProUGUI mTitle;
    public TextMeshProUGUI mDescription;
    public TextMeshProUGUI[] mObjectives;
    public TickerText[] mRewards;

    public Button mBtnBonus;
    public TextMeshProUGUI mTxtReward;

    public PurchasablesInfoList mPurchasableList;

    public override void Awake()
    {
        base.Awake();
        mPurchasableList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
    }

    public override void Start()
    {
        base.Start();

        MsgProfileChanged.Add(OnPlayerProfileChanged);
    }

    /// <summary>
    /// Pairs with the subscription in Start so that later profile messages do not reach a destroyed
    /// menu.
    /// </summary>
    void OnDestroy()
    {
        MsgProfileChanged.Remove(OnPlayerProfileChanged);
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();
        mRewardAnimation.SetActive(false);
        RefreshDisplay();

		// SystemInfo.systemMemorySize is in megabytes, so devices with 700 MB or less never see
		// the bonus button.
		if(SystemInfo.systemMemorySize <= 700)
			mBtnBonus.gameObject.SetActive(false);
    }

    void RefreshDisplay()
    {
        Profile profile;
        MissionInfo mission;
        PurchasablesInfo purchaseInfo;

        profile = game.Profile;
        mission = game.CurMissionInfo;

        mTitle.text = mission.mName;
        mDescription.text = mission.mDescription;

        // Free flight hides the boost controls and shows the plain accept button; every other type
        // shows the boost and accept-with-bonus buttons instead.
        if(mission.mType == MissionInfo.MissionType.FREEFLIGHT)
        {
            mBtnIncreaseBonus.gameObject.SetActive(false);
            mBtnAcceptWithBonus.SetActive(false);
            mBtnAccept.SetActive(true);
        }
        else
        {
            mBtnIncreaseBonus.gameObject.SetActive(true);
            mBtnAcceptWithBonus.SetActive(true);
            mBtnAccept.SetActive(false);
            purchaseInfo = mPurchasableList.FindItemByUuid(SCRAMBLE_REWARD);

            // mFloat1 is the boost percentage per unit bought, and mGold is its gold price.
            mTxtPurchaseHeader.text = purchaseInfo.mFloat1.ToString() + "% Earning Boost";
            mTxtPurchaseAmt.text = purchaseInfo.mGold.ToString();


            if (profile.HasPurchasable(SCRAMBLE_REWARD))
            {
                // Buying is disabled once 3 or more units are owned, so 3 is the highest quantity
                // this button can reach.
                if(profile.GetPurchasable(SCRAMBLE_REWARD).qty > 2)
                {
                    mBtnIncreaseBonus.interactable = false;
                }
                else
                {
                    mBtnIncreaseBonus.interactable = true;
                }

                Purchaseable p = profile.GetPurchasable(SCRAMBLE_REWARD);
                // Example: 2 units at 10 per unit shows "20% Boost".
                mTxtScramblePct.text = (p.qty * purchaseInfo.mFloat1).ToString() + "% Boost";
            }
            else
            {
                mTxtScramblePct.text = "0% Boost";
            }
        }

    }

    public void OnIncreaseBonus()
    {
        Profile profile = game.Profile;

		MenuRoot root;
        int shortAmount;
        // Read before the purchase: the quantity is raised below only when the boost was already
        // owned, not on the first purchase.
        bool bHadBoost = profile.HasPurchasable(SCRAMBLE_REWARD);

        // Any result other than SHORT_GOLD and ERROR, including SUCCESS, takes the success path.
        switch (game.TryPurchaseItem(SCRAMBLE_REWARD, out shortAmount))
        {
            case GameLogic.PURCHASE_RESULT.SHORT_GOLD:
                root = MenuManager.Instance.Push("MenuBuyGold");
                MenuBuyGold buyGold = (MenuBuyGold)root.Menu;
                buyGold.SetText("You need " + shortAmount + " more gold.  Buy some now!");
                break;

            case GameLogic.PURCHASE_RESULT.ERROR:
                break;

            case GameLogic.PURCHASE_RESULT.SUCCESS:
            default:
                if (bHadBoost)
                {
                    profile.IncPurchasable(SCRAMBLE_REWARD);

                }
                // Turning the animation off and then on restarts it, even if it is still playing.
                mRewardAnimation.SetActive(false);
                mRewardAnimation.SetActive(true);
                GameServices.Instance.StoreBuyScrambleBonus(profile.GetPurchasable(SCRAMBLE_REWARD).qty, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());
                // The message triggers RefreshDisplay through OnPlayerProfileChanged before the
                // profile is saved.
                MsgProfileChanged.Send();
                game.SaveProfile(true);
                break;
        }
    }

    public void OnWatchVideo()
    {
        MenuRoot root = MenuManager.Instance.Push("MenuAds");
        MenuAds menu = (MenuAds)root.Menu;
        menu.ShowRewardVideo();

    }

    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(false);
    }

    public void OnBack()
    {
        MenuManager.Instance.Pop();

        // Returns to the menu the mission was chosen from: the main menu for free flight, the
        // scramble list otherwise.
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.FREEFLIGHT)
        {
            MenuManager.Instance.Push("MenuMain");
        }
        else
        {
            MenuManager.Instance.Push("MenuScramble");
        }

    }
    public void OnAccept()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuAircraftSelect");
    }

    void OnPlayerProfileChanged(IMessage rMessage)
    {
        if (this.gameObject.activeSelf)
        {
            RefreshDisplay();
        }
    }

    /// <summary>
    /// Toggles the profile's percentage bonus between 0 and 20 and broadcasts the change.
    /// </summary>
    public void OnGiveMe20()
    {
        if (game.Profile.GetPctBonus() > 0)
        {
            game.Profile.SetPctBonus(0);
            MsgProfileChanged.Send();
        }
        else
        {
            game.Profile.SetPctBonus(20);
            MsgProfileChanged.Send();
        }
    }

    /// <summary>
    /// Skips aircraft selection and the mission's own scenes. It queues a fixed set of four scenes,
    /// goes straight to the loading menu, and counts the run as a started scramble.
    /// </summary>
    public void OnTest()
    {
        game.Profile.mScrambleMissionsStarted++;
        eV.WorldManager.Instance.ClearScenesToLoad();
        eV.WorldManager.Instance.AddSceneToLoad("Scramble01");
        eV.WorldManager.Instance.AddSceneToLoad("ScrambleEnv01");
        eV.WorldManager.Instance.AddSceneToLoad("Scramble01Test");
        eV.WorldManager.Instance.AddSceneToLoad("Scramble01GroundTargetSetup01");

        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuLoadMission");
    }
}
