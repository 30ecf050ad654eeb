/*
 * Keeps the menu header showing the player's silver, gold, supply drops, stars and rank, and sends
 * its buttons to other menus through MenuManager. Start caches GameLogic and the back Button,
 * draws the bar once, then subscribes to profile-change messages. Each of those messages triggers
 * a redraw that animates the currency tickers only while the bar is visible, and OnDestroy removes
 * the subscription. The Escape key reuses the back button's click handler, so the hardware key and
 * the on-screen button follow one path.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.ootii.Messages;
using TMPro;



public class MenuTopBar : MonoBehaviour
{
	[Header("Top Bar")]
    public TickerText mTxtSilverTicker;
    public TickerText mTxtGoldTicker;

    
    public TextMeshProUGUI mTxtSilver;
    public TextMeshProUGUI mTxtGold;

	public TextMeshProUGUI mTxtCurRankBonus;
    public TextMeshProUGUI mTxtNextRank;
    public TextMeshProUGUI mTxtRankName;
    public TextMeshProUGUI mTxtRank;
    public TextMeshProUGUI mTxtStars;
    public TextMeshProUGUI mTxtDrops;

    public GameObject mBtnBack;
    public GameObject mBtnOptions;
    public GameObject mBtnStore;

    public GameObject mImgCrate;
    public GameObject mImgCrateNotEmpty;

    public Image mRankImage;

    private GameLogic mGame;
    private Button mBackButton;

    void Start()
    {
        mGame = GameObject.FindObjectOfType<GameLogic>();
        mBackButton = mBtnBack.GetComponent<Button>();
        Refresh();
		
		// Subscribing after mGame is set means a message arriving later can always run Refresh.
		MsgProfileChanged.Add( OnPlayerProfileChanged );
    }

    void OnDestroy()
    {
		MsgProfileChanged.Remove( OnPlayerProfileChanged );
    }

    void Update()
    {
		if( Input.GetKeyDown(KeyCode.Escape) ) 
		{	
			// Escape does nothing unless a parent MenuBase exists and reports its input as active.
			MenuBase menu = GetComponentInParent<MenuBase>();
			if( menu == null )return;

			if( menu.IsInputActive() )
				mBackButton.onClick.Invoke();
		}	
	}

    /// <summary>
    /// With rollup true, the tickers count up to the new values through RollTo; otherwise SetValue
    /// jumps straight to them. Each text field may be left null and is then skipped, so one bar can
    /// show only a subset of these values.
    /// </summary>
    public void Refresh(bool rollup = false)
    {
        Profile playerProfile = mGame.Profile;
        int playerStars = playerProfile.CalcTotalStars();
        RanksInfo playerRankInfo = mGame.GetRankInfo(playerStars);
        RanksInfo playerNextRankInfo = mGame.GetNextRankInfo(playerRankInfo);

        // The filled crate art shows whenever at least one drop is held, and the empty crate shows
        // otherwise.
        if(mGame.Profile.GetDrops() > 0) {
            mImgCrateNotEmpty.SetActive(true);
            mImgCrate.SetActive(false);
        }
        else {
            mImgCrateNotEmpty.SetActive(false);
            mImgCrate.SetActive(true);
        }

        if(mTxtSilverTicker != null) {
            if(rollup)
                mTxtSilverTicker.RollTo(playerProfile.GetSilver());
            else
                mTxtSilverTicker.SetValue(playerProfile.GetSilver());
        }

        if(mTxtGoldTicker != null) {
            if(rollup)
                mTxtGoldTicker.RollTo(playerProfile.GetGold());
            else
                mTxtGoldTicker.SetValue(playerProfile.GetGold());
        }

        // The rank factor is turned into a whole-number percent bonus. For example, 1.25 gives 25
        // and 1.0 gives 0.
        int rankBonusPercent = Mathf.RoundToInt((mGame.GetCurrentRankFactor() - 1.0f) * 100.0f);
        
		if(mTxtCurRankBonus != null)
			mTxtCurRankBonus.text = "Current rank bonus: <style=\"RANK\">" + rankBonusPercent + "%</style>";

        if (playerNextRankInfo != null)
        {
            if (mTxtNextRank != null)
                mTxtNextRank.text = "Rank promotion in " + (playerNextRankInfo.mStarThreshold - playerStars) + " stars";
        }
        else
        {
            if (mTxtNextRank != null)
                mTxtNextRank.text = "No higher rank (yet!)";
        }

        if(mTxtRankName != null)
            mTxtRankName.text = playerRankInfo.mRank;

        if (mTxtRank != null)
            mTxtRank.text = "Rank " + (playerRankInfo.mRankId + 1).ToString();

        if (mTxtStars != null)
            mTxtStars.text = playerStars + " / " + mGame.GetTotalStarsAvail();

        if (mTxtDrops != null)
            mTxtDrops.text = playerProfile.GetDrops().ToString();

        if(mRankImage != null) {		
			RanksInfo playerRank = mGame.GetRankInfo(playerProfile.CalcTotalStars());
            // Clamps the index to the last sprite. With 4 sprites, rank id 6 becomes 3, so the
            // highest sprite is reused. The clamped id is written into the RanksInfo object that
            // GetRankInfo returned.
            if(playerRank.mRankId >= mGame.mRankSprites.Length)
                playerRank.mRankId = mGame.mRankSprites.Length - 1;

            mRankImage.sprite = mGame.mRankSprites[playerRank.mRankId];
        }
    }

    public void OnSupplyDrop()
    {
        // The name is read before Pop so the supply drop menu can return to the menu being left.
        string curMenuName = MenuManager.Instance.CurMenuName;
        MenuManager.Instance.Pop();

        eV.MenuRoot root = MenuManager.Instance.Push("MenuSupplyDrop");
        MenuSupplyDrop casted = root.Menu as MenuSupplyDrop;
        casted.SetNextMenu(curMenuName);
    }

    public void OnSilver()
    {
        Profile playerProfile = mGame.Profile;
        // Adds a fixed 1000 silver, saves, and redraws without the ticker animation.
        playerProfile.IncSilver(1000);
        mGame.SaveProfile(true);
        Refresh();
    }

    public void OnGold()
    {
        // If the store is on top, it is replaced by the gold purchase menu instead of stacking
        // under it. OnStore does the reverse.
        if(MenuManager.Instance.Top().name == "MenuStore")
            MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuBuyGold");
    }

    public void OnPlayerProfileChanged( IMessage rMessage ) 
    {
		// Animates only when the bar is visible in the hierarchy; a hidden bar just sets its
		// values.
		if(gameObject.activeInHierarchy)
			Refresh(true);
		else
			Refresh();
    }
	
	public void EnableBack( bool flag ) 
    {
		mBtnBack.SetActive( flag );
    }
    
    public void OnOptions()
    {
        // As in OnSupplyDrop, the return menu is recorded before Pop changes the stack.
        MenuOptions.SetNextMenu(MenuManager.Instance.CurMenuName);
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuOptions");
    }

    public void OnStore()
    {
        if(MenuManager.Instance.Top().name == "MenuBuyGold")
            MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuStore");
    }
}
