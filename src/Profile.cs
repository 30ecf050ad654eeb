/*
 * Holds one player's saved state (currency, owned items, per-mission stars and times,
 * achievements, statistics and settings) and moves it to and from JSON through LitJson. Loading
 * parses the text into a temporary Profile and copies its fields into this one. FromJsonString
 * replaces the owned-item list, while MergeFromJsonStr appends to it. Files can be written as
 * plain text or passed through Scramble, a character XOR that undoes itself, so a file must be
 * read with the same flag it was written with. Mission data lives in a flat array of 100 entries,
 * addressed by CalcIndex from a region and a mission number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;

[System.Serializable]
public class Purchaseable
{
    /// <summary>
    /// The lookups in Profile match items on this value alone.
    /// </summary>
    public uint uuid;
    public int qty;
    public bool seen; // Flag that indicates whether or not player has acknowledged when item was added.
    
	public Purchaseable()
    {
        uuid = 0;
        qty = 0;
        seen = false;
    }
    /// <summary>
    /// seen defaults to true, so items added through this overload count as already acknowledged
    /// unless the caller passes false.
    /// </summary>
    public Purchaseable(uint _uuid, int _qty, bool _seen = true)
    {
        uuid = _uuid;    
        qty = _qty;
        seen = _seen;
    }    
}

[System.Serializable]
public class ProfileMission
{
    /// <summary>
    /// Zero means no time has been recorded yet; SetTimeInMission replaces it with the first time
    /// it receives.
    /// </summary>
    public float mBestTime = 0;
    /// <summary>
    /// Ten star flags with ten matching best times. AwardStars indexes both arrays with the same
    /// star number, so they must stay the same length.
    /// </summary>
    public bool[] mStars = new bool[10];
    public float[] mStarTimes = new float[10];
}

[System.Serializable]
public class AircraftStats
{
    public float mMinutesFlownPerAircraft;
    public int mMissionsStartedPerAircraft;
    public int mMissionsCompletedPerAircraft;
    public int mAirTargetsDestroyedPerAircraft;
    public int mGroundTargetsPerAircraft;
    public int mShipsDestroyedPerAircraft;

    public AircraftStats()
    {
        mMinutesFlownPerAircraft = 0;
        mMissionsStartedPerAircraft = 0;
        mMissionsCompletedPerAircraft = 0;
        mAirTargetsDestroyedPerAircraft = 0;
        mGroundTargetsPerAircraft = 0;
        mShipsDestroyedPerAircraft = 0;
    }

    /// <summary>
    /// Copies every counter from copy, which must not be null.
    /// </summary>
    public AircraftStats(AircraftStats copy)
    {
        mMinutesFlownPerAircraft = copy.mMinutesFlownPerAircraft;
        mMissionsStartedPerAircraft = copy.mMissionsStartedPerAircraft;
        mMissionsCompletedPerAircraft = copy.mMissionsCompletedPerAircraft;
        mAirTargetsDestroyedPerAircraft = copy.mAirTargetsDestroyedPerAircraft;
        mGroundTargetsPerAircraft = copy.mGroundTargetsPerAircraft;
        mShipsDestroyedPerAircraft = copy.mShipsDestroyedPerAircraft;
    }
}

[System.Serializable]
public class AppNavigation
{
    public int mAppBootup;
    public int mMenuMainVisits;
    public int mMenuOptionsVisits;
    public int mMenuScrambleVisits;
    public int mMenuMissionsVisits;
    public int mDialogControlStyleVisits;


    public AppNavigation()
    {
        mAppBootup = 0;
        mMenuMainVisits = 0;
        mMenuOptionsVisits = 0;
        mMenuScrambleVisits = 0;
        mMenuMissionsVisits = 0;
        mDialogControlStyleVisits = 0;
    }

    /// <summary>
    /// Used when loading so the profile holds its own AppNavigation instead of the parsed one;
    /// source must not be null.
    /// </summary>
    public AppNavigation(AppNavigation source)
    {
        mAppBootup = source.mAppBootup;
        mMenuMainVisits = source.mMenuMainVisits;
        mMenuOptionsVisits = source.mMenuOptionsVisits;
        mMenuScrambleVisits = source.mMenuScrambleVisits;
        mMenuMissionsVisits = source.mMenuMissionsVisits;
        mDialogControlStyleVisits = source.mDialogControlStyleVisits;
    }
}

public class Profile
{
    /// <summary>
    /// Bounds for GetStickRadius: a sensitivity of 0 gives the maximum radius and a sensitivity of
    /// 1 gives the minimum.
    /// </summary>
    private const float MIN_STICK_RAD = 50.0f;
    private const float MAX_STICK_RAD = 200.0f;
    /// <summary>
    /// Changing this value moves every computed index, so stored star data would map to different
    /// missions.
    /// </summary>
    private const int MAX_MISSIONS_PER_REGION = 5;

    //General...
    public int mVersion;
    public string mName = "New Profile";
    public bool mUsed;
    public AppNavigation mAppNavigation = new AppNavigation();
    //Economy
    public int mSilver = 1000;
    public int mGold = 250;
    public int mDrops = 0;
    public int mPctBonus = 0;
    public int mDailyBonuses = 0;
    /// <summary>
    /// AddPurchasable keeps at most one entry per uuid in this list.
    /// </summary>
    public List<Purchaseable> mOwnedUUID = new List<Purchaseable>();
    /// <summary>
    /// Filled by SetLastBonusDate with DateTime.ToString() text, whose format follows the current
    /// culture.
    /// </summary>
    public string mLastBonusDate = string.Empty;
    public string mLastSyncDate = string.Empty; // last day the player sync'ed with the sign-in state
    public uint mLastAircraft = 13001000; //ID for Sparrow Hawk
    //Settings    
    public bool mHDSceneryEnabled;
    public bool mLimitFrameRate;
    public Dictionary<string, AircraftStats> mMissionsAircraftStats;
    //Missions
    public float mTimeInScramble;
    public float mTimeInMission;
    public int mMissionsStarted;
    public int mMissionsCompleted;
    public int mAirTargetsDestroyed;
    public int mSeaTargetsDestroyed;
    public int mGroundTargetsDestroyed;
    public int mPracticeAirTargetsDestroyed;
    public int mPracticeSeaTargetsDestroyed;
    public int mPracticeGroundTargetsDestroyed;
    public int mRingsHit;
    public int mGroundLandings;
    public int mCarrierLandings;
    public int mGroundTakeOffs;
    public int mCarrierTakeOffs;
    public int mWaterCrashes;
    public int mGroundCrashes;
    public int mStructureCrashes;
    public int mShotDown;
    public int mBulletsFired;
    public int mBombsDropped;
    public int mSilverEarned;
    public int mSupplyDrops;
    public int mItemsSpotted;
    public int mBirdsKilled;
    //Scramble
    public float mTimeFlown;
    public int mScrambleMissionsFlown;
    public int mScrambleMissionsStarted;
    // Data holder for profile missions
    public ProfileMission[] mMission = new ProfileMission[100];
    /// <summary>
    /// Indexed directly by achievement id, so valid ids run from 0 to 99.
    /// </summary>
    public bool[] mAchievementsEarned = new bool[100];
    //Game
    public float mMasterVolume = 1.0f;
    public float mMusicVolume = 0.5f;
    public float mEffectsVolume = 1.0f;
    public float mEngineVolume = 1.0f;
    public float mUiVolume = 1.0f;

    public float mHudMarginWidth = 0.1f;
    public float mHudMarginHeight = 0.1f;

    public float mAccelXSens = 0.4f;
    public float mAccelYSens = 0.4f;
    public float mAccelXDead = 0.1f;
    public float mAccelYDead = 0.05f;

    public bool mCloudsEnabled = true;
    public bool mIsUsingJoystick;
    public bool mJoystickInvertY = true;
    /// <summary>
    /// Used as the 0 to 1 interpolation factor in GetStickRadius.
    /// </summary>
    public float mTouchJoystickSensitivity = 0.66f;
    public bool mShowRudder = true;

    public bool mCanShowRateUs = true;
    public string mLastRunVersion = string.Empty;

    //Navigation
    public int mLastCompletedRegion = -1;
    public int mLastCompletedSeq = -1;

    public Profile()
    {
        //Init Mission Array
        for (int i = 0; i < 100; ++i)
            mMission[i] = new ProfileMission();
        //Init Aircraft Stats Dictionary
        mMissionsAircraftStats = new Dictionary<string, AircraftStats>();

        //Determine scenery settings
        if (SystemInfo.systemMemorySize > 700)
            mHDSceneryEnabled = true;

        DefaultHudMargins();
    }

    public float MasterVolume
    {
        get { return mMasterVolume; }
        set { mMasterVolume = value; }
    }
    public float MusicVolume
    {
        get { return mMusicVolume; }
        set { mMusicVolume = value; }
    }
    public float EffectsVolume
    {
        get { return mEffectsVolume; }
        set { mEffectsVolume = value; }
    }
    public float EngineVolume
    {
        get { return mEngineVolume; }
        set { mEngineVolume = value; }
    }
    public float UiVolume
    {
        get { return mUiVolume; }
        set { mUiVolume = value; }
    }

    public void DefaultHudMargins()
    {
        mHudMarginWidth = 0.1f;
        mHudMarginHeight = 0.1f;
    }

    /// <summary>
    /// Performs the same field copy as FromJsonString, except that owned items from the JSON are
    /// appended to the current list instead of replacing it.
    /// </summary>
    public void MergeFromJsonStr(string jsonStr)
    {
        // The parse builds a complete Profile, so any field missing from the JSON keeps that
        // object's initial default, and that default is then copied over this profile's value.
        Profile dummy_prof = JsonMapper.ToObject<Profile>(jsonStr);

        //Copy data over to our profile
        mName = dummy_prof.mName;
        mVersion = dummy_prof.mVersion;
        mUsed = dummy_prof.mUsed;
        mAppNavigation = new AppNavigation(dummy_prof.mAppNavigation);
        //Economy
        mSilver = dummy_prof.mSilver;
        mGold = dummy_prof.mGold;
        mDrops = dummy_prof.mDrops;
        mPctBonus = dummy_prof.mPctBonus;
        mLastBonusDate = dummy_prof.mLastBonusDate;
        mLastSyncDate = dummy_prof.mLastSyncDate;
        mLastAircraft = dummy_prof.mLastAircraft;
        mDailyBonuses = dummy_prof.mDailyBonuses;
        if (mOwnedUUID == null)
            mOwnedUUID = new List<Purchaseable>(dummy_prof.mOwnedUUID);
        else
        {
            foreach (Purchaseable uuid_bought in dummy_prof.mOwnedUUID)
            {
                if (!mOwnedUUID.Contains(uuid_bought))
                    mOwnedUUID.Add(uuid_bought);
            }
        }

        //Missions
        mTimeInScramble = dummy_prof.mTimeInScramble;
        mTimeInMission = dummy_prof.mTimeInMission;
        mMissionsStarted = dummy_prof.mMissionsStarted;
        mMissionsCompleted = dummy_prof.mMissionsCompleted;
        mAirTargetsDestroyed = dummy_prof.mAirTargetsDestroyed;
        mSeaTargetsDestroyed = dummy_prof.mSeaTargetsDestroyed;
        mGroundTargetsDestroyed = dummy_prof.mGroundTargetsDestroyed;
        mPracticeAirTargetsDestroyed = dummy_prof.mPracticeAirTargetsDestroyed;
        mPracticeSeaTargetsDestroyed = dummy_prof.mPracticeSeaTargetsDestroyed;
        mPracticeGroundTargetsDestroyed = dummy_prof.mPracticeGroundTargetsDestroyed;
        mRingsHit = dummy_prof.mRingsHit;
        mGroundLandings = dummy_prof.mGroundLandings;
        mCarrierLandings = dummy_prof.mCarrierLandings;
        mGroundTakeOffs = dummy_prof.mGroundTakeOffs;
        mCarrierTakeOffs = dummy_prof.mCarrierTakeOffs;
        mWaterCrashes = dummy_prof.mWaterCrashes;
        mGroundCrashes = dummy_prof.mGroundCrashes;
        mStructureCrashes = dummy_prof.mStructureCrashes;
        mShotDown = dummy_prof.mShotDown;
        mBulletsFired = dummy_prof.mBulletsFired;
        mBombsDropped = dummy_prof.mBombsDropped;
        mSilverEarned = dummy_prof.mSilverEarned;
        mSupplyDrops = dummy_prof.mSupplyDrops;
        mItemsSpotted = dummy_prof.mItemsSpotted;
        mBirdsKilled = dummy_prof.mBirdsKilled;

        //Scramble
        mTimeFlown = dummy_prof.mTimeFlown;
        mScrambleMissionsFlown = dummy_prof.mScrambleMissionsFlown;
        mScrambleMissionsStarted = dummy_prof.mScrambleMissionsStarted;

        // Only the dictionary is new. Its AircraftStats values are the parsed objects themselves,
        // not copies.
        mMissionsAircraftStats = new Dictionary<string, AircraftStats>(dummy_prof.mMissionsAircraftStats);

        //Load Audio Settings
        MasterVolume = dummy_prof.MasterVolume;
        MusicVolume = dummy_prof.MusicVolume;
        EffectsVolume = dummy_prof.EffectsVolume;
        EngineVolume = dummy_prof.EngineVolume;
        UiVolume = dummy_prof.UiVolume;

        //Load Misc Settings
        mAccelXSens = dummy_prof.mAccelXSens;
        mAccelYSens = dummy_prof.mAccelYSens;
        mAccelXDead = dummy_prof.mAccelXDead;
        mAccelYDead = dummy_prof.mAccelYDead;

        mHDSceneryEnabled = dummy_prof.mHDSceneryEnabled;

        mHudMarginWidth = dummy_prof.mHudMarginWidth;
        mHudMarginHeight = dummy_prof.mHudMarginHeight;

        mLimitFrameRate = dummy_prof.mLimitFrameRate;
        mIsUsingJoystick = dummy_prof.mIsUsingJoystick;
        mJoystickInvertY = dummy_prof.mJoystickInvertY;
        mTouchJoystickSensitivity = dummy_prof.mTouchJoystickSensitivity;
        mShowRudder = dummy_prof.mShowRudder;

        mLastRunVersion = dummy_prof.mLastRunVersion;

        //Achievements
        dummy_prof.mAchievementsEarned.CopyTo(mAchievementsEarned, 0);

        //Mission Results
        dummy_prof.mMission.CopyTo(mMission, 0);
    }

    /// <summary>
    /// Overwrites this profile's saved fields with the parsed ones, and rebuilds the owned-item
    /// list from the JSON, which drops any current items not present in it.
    /// </summary>
    public void FromJsonString(string jsonStr)
    {
        Profile dummy_prof = JsonMapper.ToObject<Profile>(jsonStr);

        //Copy data over to our profile
        mName = dummy_prof.mName;
        mVersion = dummy_prof.mVersion;
        mUsed = dummy_prof.mUsed;
        mAppNavigation = new AppNavigation(dummy_prof.mAppNavigation);
        //Economy
        mSilver = dummy_prof.mSilver;
        mGold = dummy_prof.mGold;
        mDrops = dummy_prof.mDrops;
        mPctBonus = dummy_prof.mPctBonus;
        mLastBonusDate = dummy_prof.mLastBonusDate;
        mLastSyncDate = dummy_prof.mLastSyncDate;
        mLastAircraft = dummy_prof.mLastAircraft;
        mDailyBonuses = dummy_prof.mDailyBonuses;
        mOwnedUUID = new List<Purchaseable>(dummy_prof.mOwnedUUID);

        //Missions
        mTimeInScramble = dummy_prof.mTimeInScramble;
        mTimeInMission = dummy_prof.mTimeInMission;
        mMissionsStarted = dummy_prof.mMissionsStarted;
        mMissionsCompleted = dummy_prof.mMissionsCompleted;
        mAirTargetsDestroyed = dummy_prof.mAirTargetsDestroyed;
        mSeaTargetsDestroyed = dummy_prof.mSeaTargetsDestroyed;
        mGroundTargetsDestroyed = dummy_prof.mGroundTargetsDestroyed;
        mPracticeAirTargetsDestroyed = dummy_prof.mPracticeAirTargetsDestroyed;
        mPracticeSeaTargetsDestroyed = dummy_prof.mPracticeSeaTargetsDestroyed;
        mPracticeGroundTargetsDestroyed = dummy_prof.mPracticeGroundTargetsDestroyed;
        mRingsHit = dummy_prof.mRingsHit;
        mGroundLandings = dummy_prof.mGroundLandings;
        mCarrierLandings = dummy_prof.mCarrierLandings;
        mGroundTakeOffs = dummy_prof.mGroundTakeOffs;
        mCarrierTakeOffs = dummy_prof.mCarrierTakeOffs;
        mWaterCrashes = dummy_prof.mWaterCrashes;
        mGroundCrashes = dummy_prof.mGroundCrashes;
        mStructureCrashes = dummy_prof.mStructureCrashes;
        mShotDown = dummy_prof.mShotDown;
        mBulletsFired = dummy_prof.mBulletsFired;
        mBombsDropped = dummy_prof.mBombsDropped;
        mSilverEarned = dummy_prof.mSilverEarned;
        mSupplyDrops = dummy_prof.mSupplyDrops;
        mItemsSpotted = dummy_prof.mItemsSpotted;
        mBirdsKilled = dummy_prof.mBirdsKilled;

        //Scramble
        mTimeFlown = dummy_prof.mTimeFlown;
        mScrambleMissionsFlown = dummy_prof.mScrambleMissionsFlown;
        mScrambleMissionsStarted = dummy_prof.mScrambleMissionsStarted;

        mMissionsAircraftStats = new Dictionary<string, AircraftStats>(dummy_prof.mMissionsAircraftStats);

        //Load Audio Settings
        MasterVolume = dummy_prof.MasterVolume;
        MusicVolume = dummy_prof.MusicVolume;
        EffectsVolume = dummy_prof.EffectsVolume;
        EngineVolume = dummy_prof.EngineVolume;
        UiVolume = dummy_prof.UiVolume;

        //Load Misc Settings
        mAccelXSens = dummy_prof.mAccelXSens;
        mAccelYSens = dummy_prof.mAccelYSens;
        mAccelXDead = dummy_prof.mAccelXDead;
        mAccelYDead = dummy_prof.mAccelYDead;

        mHDSceneryEnabled = dummy_prof.mHDSceneryEnabled;

        mHudMarginWidth = dummy_prof.mHudMarginWidth;
        mHudMarginHeight = dummy_prof.mHudMarginHeight;

        mLimitFrameRate = dummy_prof.mLimitFrameRate;
        mIsUsingJoystick = dummy_prof.mIsUsingJoystick;
        mJoystickInvertY = dummy_prof.mJoystickInvertY;
        mTouchJoystickSensitivity = dummy_prof.mTouchJoystickSensitivity;
        mShowRudder = dummy_prof.mShowRudder;
        mCanShowRateUs = dummy_prof.mCanShowRateUs;
        mLastRunVersion = dummy_prof.mLastRunVersion;

        //Achievements
        dummy_prof.mAchievementsEarned.CopyTo(mAchievementsEarned, 0);

        //Mission Results
        dummy_prof.mMission.CopyTo(mMission, 0);
    }

    public string ToJsonString()
    {
        StringBuilder sb = new StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        // With pretty printing off, the JSON is written on a single line.
        writer.PrettyPrint = false;
        writer.IndentValue = 4;

        // Serialises the public fields of this Profile, including the nested arrays, list and
        // dictionary.
        JsonMapper.ToJson(this, writer);

        return sb.ToString();
    }

    public void SaveToJsonFile(string fileName, bool encrypt = false)
    {
        string jsonString = ToJsonString();
        // The whole JSON text is scrambled before writing, so LoadFromJsonFile must be called with
        // unscramble set to true to read the file back.
        if (encrypt)
            File.WriteAllText(fileName, Scramble(jsonString));
        else
            File.WriteAllText(fileName, jsonString);
    }

    public void LoadFromJsonFile(string fileName, bool unscramble = false)
    {
        // A missing file returns without error and leaves every field as it was.
        if (!File.Exists(fileName))
            return;

        string jsonString = File.ReadAllText(fileName);

        if (unscramble)
            jsonString = Scramble(jsonString);

        // Logs the full decoded JSON text before it is parsed.
        Debug.Log("LitJson.JsonMapper.ToObject()" + jsonString + "\n");

        // Replaces the current data rather than merging with it.
        FromJsonString(jsonString);
    }

    /// <summary>
    /// Naming a profile also marks it as in use.
    /// </summary>
    public void SetName(string name)
    {
        mName = name;
        mUsed = true;
    }
    /// <summary>
    /// Resets only the name and the used flag; currency, stars and statistics remain in the object.
    /// </summary>
    public void DeleteProfile()
    {
        mName = "New Profile";
        mUsed = false;
    }

    /// <summary>
    /// XORs each UTF-16 character with the key and keeps the string's length, so
    /// Scramble(Scramble(s)) equals s.
    /// </summary>
    public string Scramble(string text)
    {
        const int key = 129;

        StringBuilder builder = new StringBuilder(text.Length);

        for (int i = 0; i < text.Length; ++i)
        {
            char b = text[i];
            b = (char)(b ^ key);
            builder.Append(b);
        }

        return builder.ToString();
    }

    //Achievements
    public bool HasStar(int region, int mission, int star)
    {
        int index = CalcIndex(region, mission);
        return mMission[index].mStars[star];
    }

    /// <summary>
    /// Counts every set flag across all 100 missions with 10 stars each, so the result is at most
    /// 1000.
    /// </summary>
    public int CalcTotalStars()
    {
        int total = 0;

        for (int i = 0; i < mMission.Length; ++i)
        {
            for (int j = 0; j < mMission[i].mStars.Length; ++j)
            {
                if (mMission[i].mStars[j])
                    ++total;
            }
        }

        return total;
    }

    /// <summary>
    /// Sets every star flag but leaves the star times and best times untouched.
    /// </summary>
    public void GiveAllStars()
    {
        for (int i = 0; i < mMission.Length; ++i)
        {
            for (int j = 0; j < mMission[i].mStars.Length; ++j)
            {
                mMission[i].mStars[j] = true;
            }
        }
    }

    /// <summary>
    /// Counts stars set in the stars argument that this mission doesn't have yet, without storing
    /// them. Call it before AwardStars, because afterwards it returns 0. For example, stored
    /// {T,F,F} and incoming {T,T,F} give 1.
    /// </summary>
    public int CalcNewStars(int region, int mission, bool[] stars)
    {
        int newStars = 0;

        int index = CalcIndex(region, mission);
        for (int i = 0; i < stars.Length; ++i)
        {
            if (stars[i] && !mMission[index].mStars[i])
                ++newStars;
        }

        return newStars;
    }

    public void AwardStar(int region, int mission, int star)
    {
        int index = CalcIndex(region, mission);
        mMission[index].mStars[star] = true;
    }

    /// <summary>
    /// stars and times are parallel arrays, so times must be at least as long as stars, and neither
    /// may exceed 10 entries.
    /// </summary>
    public void AwardStars(int region, int mission, bool[] stars, float[] times)
    {
        int index = CalcIndex(region, mission);

        // The mission becomes the last completed one only when star 0 is earned for the first
        // time; replaying a mission already won leaves these fields unchanged.
        if (!mMission[index].mStars[0] && stars[0])
        {
            mLastCompletedRegion = region;
            mLastCompletedSeq = mission;
        }

        // Stars are only ever set and never cleared, so a worse run cannot take one away.
        for (int i = 0; i < stars.Length; ++i)
        {
            if (stars[i])
                mMission[index].mStars[i] = true;
        }

        for (int i = 0; i < stars.Length; ++i)
        {
            if (!stars[i])
                continue;

            // A stored 0 counts as no time yet. For example, a stored 42.5 is replaced by 38.0 but
            // not by 45.0, and a stored 0 takes any time.
            if (times[i] < mMission[index].mStarTimes[i] || mMission[index].mStarTimes[i] == 0.0f)
                mMission[index].mStarTimes[i] = times[i];
        }
    }

    public void SetTimeInMission(int region, int mission, float timeInMission)
    {
        int index = CalcIndex(region, mission);

        // Uses the same rule as star times: zero means unset, and otherwise only a faster time
        // replaces the stored one.
        if (mMission[index].mBestTime == 0.0f || mMission[index].mBestTime > timeInMission)
            mMission[index].mBestTime = timeInMission;
    }

    public int GetSilver()
    {
        return mSilver;
    }
    public void SetSilver(int s)
    {
        mSilver = s;
    }
    public void IncSilver(int s)
    {
        mSilver += s;
    }
    /// <summary>
    /// Spending more than is held clamps the balance at zero; for example, 300 silver minus 500
    /// leaves 0. The Dec methods below follow the same rule.
    /// </summary>
    public void DecSilver(int s)
    {
        mSilver -= s;

        if (mSilver < 0) mSilver = 0;
    }

    public int GetGold()
    {
        return mGold;
    }
    public void SetGold(int g)
    {
        mGold = g;
    }
    public void IncGold(int g)
    {
        mGold += g;
    }
    public void DecGold(int g)
    {
        mGold -= g;

        if (mGold < 0) mGold = 0;
    }

    public int GetDrops()
    {
        return mDrops;
    }
    public void SetDrops(int d)
    {
        mDrops = d;
    }
    public void IncDrops(int d)
    {
        mDrops += d;
    }
    public void DecDrops(int d)
    {
        mDrops -= d;

        if (mDrops < 0) mDrops = 0;
    }

    public int GetPctBonus()
    {
        return mPctBonus;
    }
    public void SetPctBonus(int d)
    {
        mPctBonus = d;
    }
    public void IncPctBonus(int d)
    {
        mPctBonus += d;
    }
    public void DecPctBonus(int d)
    {
        mPctBonus -= d;

        if (mPctBonus < 0) mPctBonus = 0;
    }

    /// <summary>
    /// The date is stored as DateTime.ToString() text, so its format depends on the current
    /// culture.
    /// </summary>
    public void SetLastBonusDate(System.DateTime newBonusDate)
    {
        mLastBonusDate = newBonusDate.ToString ();
    }

    public void SetLastSyncDate(System.DateTime lastSyncDate)
    {
        mLastSyncDate = lastSyncDate.ToString();
    }

    /// <summary>
    /// Does nothing for a uuid already owned, so repeat calls never raise qty; a new entry starts
    /// at quantity 1.
    /// </summary>
    public void AddPurchasable(uint uuid, bool seen = true)
    {
        if (HasPurchasable(uuid))
            return;

        mOwnedUUID.Add(new Purchaseable(uuid, 1, seen));
    }
    public bool HasPurchasable(uint uuid)
    {
        for (int i = 0; i < mOwnedUUID.Count; ++i)
        {
            if (mOwnedUUID[i].uuid == uuid)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Raises the quantity of the first matching entry by one. A uuid not yet owned is added with
    /// quantity 1 and seen set to true, so the first increment gives 1, not 2.
    /// </summary>
    public void IncPurchasable(uint uuid)
    {
        for (int i = 0; i < mOwnedUUID.Count; ++i)
        {
            if (mOwnedUUID[i].uuid == uuid)
            {
                ++mOwnedUUID[i].qty;
                return;
            }
        }
        AddPurchasable(uuid);
    }
    /// <summary>
    /// Returns the stored entry itself, so changes to it alter the profile; returns null when the
    /// uuid is not owned.
    /// </summary>
    public Purchaseable GetPurchasable(uint uuid)
    {
        for (int i = 0; i < mOwnedUUID.Count; ++i)
        {
            if (mOwnedUUID[i].uuid == uuid)
                return mOwnedUUID[i];
        }
        return null;
    }

    /// <summary>
    /// Sets qty on every entry with this uuid; a uuid not yet owned is not added.
    /// </summary>
    public bool SetPurchasableQty(uint uuid, int qty)
    {
        for(int i = 0; i < mOwnedUUID.Count; ++i)
        {
            if (mOwnedUUID[i].uuid == uuid)
                mOwnedUUID[i].qty = qty;
        }
        return false;
    }

    /// <summary>
    /// For example, region 2, mission 3 gives 2*5+3 = 13. mission should stay below 5, because
    /// region 0 mission 5 maps to the same slot as region 1 mission 0.
    /// </summary>
    public int CalcIndex(int region, int mission)
    {
        return region * MAX_MISSIONS_PER_REGION + mission;
    }

    //Aircraft Stats...
    public bool HasAircraftStats(uint uuid)
    {
        // Aircraft stats are keyed by the uuid's decimal string, so 13001000 becomes "13001000".
        string id = uuid.ToString();
        return mMissionsAircraftStats.ContainsKey(id);
    }

    public void AddAircraftStats(uint uuid)
    {
        // Dictionary.Add throws ArgumentException when stats already exist for this aircraft, so
        // check HasAircraftStats first.
        mMissionsAircraftStats.Add(uuid.ToString(), new AircraftStats());
    }

    public AircraftStats GetAircraftStats(uint uuid)
    {
        // Throws KeyNotFoundException for an aircraft that has no stats.
        return mMissionsAircraftStats[uuid.ToString()];
    }

    public void SetAircraftStats(uint uuid, AircraftStats stats)
    {
        // Stores the given object itself, inserting a new entry or replacing an existing one.
        mMissionsAircraftStats[uuid.ToString()] = stats;
    }

    public bool HasAchievement(int achId)
    {
        return mAchievementsEarned[achId];
    }

    public void AddAchievement(int achId)
    {
        mAchievementsEarned[achId] = true;
    }

    public void SetLastRunVersion(string version)
    {
        mLastRunVersion = version;
    }

    public float GetStickRadius()
    {
        // Sensitivity moves the radius from 200 down to 50. The default of 0.66 gives 200 + (50 −
        // 200) × 0.66 = 101. Mathf.Lerp clamps its factor, so the result stays between 50 and 200.
        return Mathf.Lerp(MAX_STICK_RAD, MIN_STICK_RAD, mTouchJoystickSensitivity);
    }

}
