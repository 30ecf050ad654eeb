/*
 * Awards achievements by comparing each entry of a loaded achievement list against the player's
 * saved profile totals, plus the current PlayerStat counts where they exist. After
 * BeginCheckingForAchievements, Update runs the full check every mTimeToCheck seconds until
 * EndChecking is called. Each new unlock is added to the profile, the profile is saved, and an
 * ACH_SHOW message is sent. A separate listener grants one fixed achievement when a mach 1 message
 * arrives.
 */
using UnityEngine;
using com.ootii.Messages;

public class StatManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Start from this instance, so it is not assigned before Start runs. If more than one
    /// manager exists, the last one to start wins.
    /// </summary>
    public static StatManager Instance;
    /// <summary>
    /// Seconds between periodic checks, so with the default of 5 a check runs about every 5 seconds
    /// while checking is on.
    /// </summary>
    public float mTimeToCheck = 5.0f;

    private PlayerStat mPlayerStat;
    private GameLogic mGame;

    private AchievementInfoList mAchInfoList;
    private PurchasablesInfoList mPurchInfoList;

    private bool mIsChecking = false;
    private float mTimer;

	// Use this for initialization
	void Start () 
    {
        // PlayerStat and GameLogic are looked up on this same GameObject, and GameLogic must be
        // there because every check reads mGame.Profile.
        Instance = this;
        
        mPlayerStat = GetComponent<PlayerStat>();
        mGame = GetComponent<GameLogic>();

        // Both lists are loaded once from Resources paths and reused on every check. The
        // purchasables list is needed only by the plane-count checks.
        mAchInfoList = AchievementInfoList.CreateFromResource("Databases/Achievements");
        mPurchInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");

        // Subscribes the mach 1 handler, which awards its achievement as soon as the message
        // arrives instead of waiting for the timer.
        MsgPlayerMach1.Add(_HandlePlayerAtMach1);
	}

    public void BeginCheckingForAchievements()
    {
        // The timer starts at the full interval, so the first check runs after mTimeToCheck
        // seconds and not at once.
        mTimer = mTimeToCheck;
        mIsChecking = true;
    }

    public void EndChecking()
    {
        mIsChecking = false;
    }

    public void CheckForAchievements()
    {
        // Walks every achievement in list order. Several can unlock in one pass, and each unlock
        // saves the profile separately.
        for (int i = 0; i < mAchInfoList.GetNumItems(); ++i)
        {
            // Achievements already owned by the profile are skipped before any counting, so an
            // unlock is never granted twice.
            AchievementInfo item = mAchInfoList.GetItem(i);

            // if they got it already, dont bother checking
            if (mGame.Profile.HasAchievement(item.mId))
                continue;

            // An unknown type falls to default, leaves this false, and the achievement is never
            // granted.
            bool unlock = false;
            // mIntValue1 is the threshold for each type, such as a mission count, a bomb count or
            // a number of minutes.
            switch ((AchievementInfo.ACH_TYPE)item.mAchType)
            {
                case AchievementInfo.ACH_TYPE.COMPLETED_MISSION:
                    {
                        unlock = CheckCompletedMissions(mGame.Profile, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.DROP_BOMBS:
                    {
                        unlock = CheckDropBombs(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.AIRPLANES_UNLOCK:
                    {
                        unlock = CheckAirplanesUnlock(mGame.Profile, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.TIME_IN_MISSION:
                    {
                        unlock = CheckTimeInMission(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.TIME_FLOWN:
                    {
                        unlock = CheckTimeFlown(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.AIR_TARGETS_DESTROYED:
                    {
                        unlock = CheckAirTargetsDestroyed(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.SEA_TARGETS_DESTROYED:
                    {
                        unlock = CheckSeaTargetsDestroyed(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.GROUND_TARGETS_DESTROYED:
                    {
                        unlock = CheckGroundTargetsDestroyed(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.STARS:
                    {
                        unlock = CheckStars(mGame.Profile, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.RINGS_HIT:
                    {
                        unlock = CheckRingsHit(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.GOLD_PLANES_UNLOCKED:
                    {
                        unlock = CheckGoldPlanesUnlocked(mGame.Profile, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.BULLETS_FIRED:
                    {
                        unlock = CheckBulletsFired(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.SILVER_EARNED:
                    {
                        unlock = CheckSilverEarned(mGame.Profile, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.SUPPLY_DROPS:
                    {
                        unlock = CheckSupplyDrops(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.ITEMS_SPOTTED:
                    {
                        unlock = CheckItemsSpotted(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                case AchievementInfo.ACH_TYPE.BIRDS_KILLED:
                    {
                        unlock = CheckBirdsKilled(mGame.Profile, mGame.PlayerStat, item.mIntValue1);
                        break;
                    }
                default: break;
            }

            // we earned it, add the ach , save and show a messg
            if (unlock)
            {
                // The profile is updated before it is saved, so the saved data already includes
                // this achievement.
                mGame.Profile.AddAchievement(item.mId);
                mGame.SaveProfile(true);

                ShowAchievement(item);
            }
        }
    }

    void Update()
    {
        if (mIsChecking)
        {
            // Uses Time.deltaTime rather than the game time used by the movement scripts.
            mTimer -= Time.deltaTime;
            if (mTimer <= 0)
            {
                // The timer is refilled before the check runs, so the interval stays fixed however
                // long the check takes.
                mTimer = mTimeToCheck;
                CheckForAchievements();
            }
        }
    }

    void ShowAchievement(AchievementInfo info)
    {
        // The popup is requested only by message, so any listener for ACH_SHOW decides how it is
        // shown. The 0 delay sends it at once.
        MsgShowAchievement msgAch = new MsgShowAchievement();
        msgAch.achievement = info;
        MessageDispatcher.SendMessageData("ACH_SHOW", msgAch, 0f);
    }

    #region Checkers
    public bool CheckCompletedMissions(Profile p, int numMissions)
    {
        if (p.mMissionsCompleted >= numMissions)
            return true;
        return false;
    }

    public bool CheckAirplanesUnlock(Profile p, int numPlanes)
    {
        int curPlanesUnlocked = 0;
        // Counts owned items in the PLANES category and returns true as soon as the count reaches
        // numPlanes, without scanning the rest of the list.
        for (int i = 0; i < mPurchInfoList.GetNumItems(); ++i)
        {
            PurchasablesInfo info = mPurchInfoList.GetItem(i);
            if (info.mCategory == (int)PurchasablesInfo.CATEGORIES.PLANES)
            {
                if (p.HasPurchasable(info.mUUID))
                    curPlanesUnlocked++;

                // The test sits inside the plane branch, so a threshold of 0 is met at the first
                // plane entry, but a list with no planes returns false.
                if (curPlanesUnlocked >= numPlanes)
                    return true;
            }
        }
        return false;
    }

    public bool CheckDropBombs(Profile p, PlayerStat stat, int numBombs)
    {
        // Profile totals are summed with the current PlayerStat, so progress that has not yet been
        // merged into the profile still counts. Most of the checkers below follow the same
        // pattern.
        if ((p.mBombsDropped + stat.mBombsDropped) >= numBombs)
            return true;
        return false;
    }

    public bool CheckGroundTargetsDestroyed(Profile p, PlayerStat stat, int numTargets)
    {
        if ((p.mGroundTargetsDestroyed + stat.mLandTargetsDestroyed) >= numTargets)
            return true;
        return false;
    }

    public bool CheckAirTargetsDestroyed(Profile p, PlayerStat stat, int numTargets)
    {
        if ((p.mAirTargetsDestroyed + stat.mAirTargetsDestroyed) >= numTargets)
            return true;
        return false;
    }

    public bool CheckSeaTargetsDestroyed(Profile p, PlayerStat stat, int numTargets)
    {
        if ((p.mSeaTargetsDestroyed + stat.mSeaTargetsDestroyed) >= numTargets)
            return true;
        return false;
    }

    public bool CheckTimeInMission(Profile p, PlayerStat stat, float timeMinutes)
    {
        // The threshold is multiplied by 60, so an mIntValue1 of 10 is compared against a combined
        // total of 600.
        if ((p.mTimeInMission + stat.mTimeInMission) >= (timeMinutes*60))
            return true;
        return false;
    }

    public bool CheckTimeFlown(Profile p, PlayerStat stat, float timeMinutes)
    {
        if ((p.mTimeFlown + stat.mTimeFlown) >= (timeMinutes*60))
            return true;
        return false;
    }

    public bool CheckStars(Profile p, int numStars)
    {
        if (p.CalcTotalStars() >= numStars)
            return true;
        return false;
    }

    public bool CheckRingsHit(Profile p, PlayerStat stat, int numRings)
    {
        if ((p.mRingsHit + stat.mRingsHit) >= numRings)
            return true;
        return false;
    }

    public bool CheckGoldPlanesUnlocked(Profile p, int numPlanes)
    {
        int curPlanesUnlocked = 0;
        for (int i = 0; i < mPurchInfoList.GetNumItems(); ++i)
        {
            PurchasablesInfo info = mPurchInfoList.GetItem(i);
            if (info.mCategory == (int)PurchasablesInfo.CATEGORIES.PLANES)
            {
                // Only owned planes with a gold price above 0 and no silver price are counted.
                // Owned silver planes still reach the threshold test but do not add to the count.
                if (p.HasPurchasable(info.mUUID))
                {
                    // check if its a gold and not a silver airplane
                    if (info.mGold > 0 && info.mSilver <= 0)
                        curPlanesUnlocked++;
                }

                if (curPlanesUnlocked >= numPlanes)
                    return true;
            }
        }
        return false;
    }

    public bool CheckBulletsFired(Profile p, PlayerStat stat, int numBullets)
    {
        if ((p.mBulletsFired + stat.mBulletsFired) >= numBullets)
            return true;
        return false;
    }

    public bool CheckSilverEarned(Profile p, int silver)
    {
        // Reads only the profile's current silver, with no session total added.
        if (p.mSilver >= silver)
            return true;
        return false;
    }

    public bool CheckSupplyDrops(Profile p, PlayerStat stat, int silver)
    {
        // The parameter named silver is only the required supply drop count here. The same applies
        // to the next checker.
        if ((p.mSupplyDrops + stat.mSupplyDrops) >= silver)
            return true;
        return false;
    }

    public bool CheckItemsSpotted(Profile p, PlayerStat stat, int silver)
    {
        if ((p.mItemsSpotted + stat.mItemsSpotted) >= silver)
            return true;
        return false;
    }

    public bool CheckBirdsKilled(Profile p, PlayerStat stat, int deaths)
    {
        if ((p.mBirdsKilled + stat.mBirdsKilled) >= deaths)
            return true;
        return false;
    }
    #endregion


    #region Listeners
    private void _HandlePlayerAtMach1(IMessage msg)
    {
        // The mach 1 achievement is found by its fixed index, 20, in the loaded list, not by its
        // id or type.
        AchievementInfo info = mAchInfoList.GetItem(20);
        // if they got it already, dont bother checking
        if (!mGame.Profile.HasAchievement(info.mId))
        {
            // As in the periodic check, the achievement is added and the profile saved before the
            // popup message is sent.
            mGame.Profile.AddAchievement(info.mId);
            mGame.SaveProfile(true);

            ShowAchievement(info);
        }
    }

    #endregion
}
