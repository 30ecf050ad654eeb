/*
 * Describes missions and loads the enabled ones from JSON into a shared list that callers query by
 * uuid, by region and sequence, or by mission type. As in the store list, LoadFromJson counts
 * enabled records first to size the array and then fills it in a second pass. Each record's five
 * star entries are read into fixed fields and also exposed through an array that points at the
 * same objects. A catreq string of comma-separated numbers becomes an int array.
 * CreateFromResource caches the first successful load, and CreateFromJson reparses into the cached
 * object on each call.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionInfo
{
    public bool mEnabled;              // enabled

    public string mUUID;               // uuid
    public string mName;               // name
    public string mDescription;        // description

    /// <summary>
    /// Stored as the raw JSON int cast to the enum, so 3 becomes SCRAMBLE; a number with no member
    /// stays as an unnamed value.
    /// </summary>
    public MissionType mType;           // type

    public int mStarReq;               // starreq
    /// <summary>
    /// Left null when the catreq text read is empty.
    /// </summary>
    public int[] mCatReq;              // catreq

    public uint mPurchasableUuid;       // purchasableuuid
    public string mUnlockableUuid;     // unlockableuuid

    public string mStartPoint;         // startpoint

    public string mBundle;             // bundle

    public uint mVersion;              // version
    public string mScene0;             // scene0
    public string mScene1;             // scene1
    public string mScene2;             // scene2

    public string mMissionHD;             // missionhd
    public string mWorldHD;             // worldhd

    public string mRegionName;         // regionname
    public int mRegion;                // reg
    public int mSeq;                   // seq
    public string mSpriteSheet;        // spritesheet

    public int mGold;
    public string mScene;
    /// <summary>
    /// Created here so the loader can write into their members directly through ref.
    /// </summary>
    public StarInfo mS1 = new StarInfo();
    public StarInfo mS2 = new StarInfo();
    public StarInfo mS3 = new StarInfo();
    public StarInfo mS4 = new StarInfo();
    public StarInfo mS5 = new StarInfo();
    public Sprite mThumbnail;

    /// <summary>
    /// The loader fills this with the same objects as mS1 to mS5, so a change made through either
    /// view shows in both.
    /// </summary>
    public StarInfo[] mStarInfo;

    /// <summary>
    /// Values run from 0 to 5 in declaration order and must match the type numbers in the data, so
    /// reordering changes which type each number means.
    /// </summary>
    public enum MissionType
    {
        NORMAL,
        SPECIAL,
        GOLD,
        SCRAMBLE,
        COMINGSOON,
		FREEFLIGHT
    };

    public class StarInfo
    {
        public string mName;
        public int mSilverInitial;
        public int mSilverSubsequent;
    }
}

[Serializable]
public class MissionInfoList
{
    public MissionInfo[] mItems;
    static MissionInfoList _instance = null;
    static string mResourceName;

    /// Callbacks used to load the contents of the database
    public static MissionInfoList CreateFromJson(string json)
    {
        // Reparses into the cached object on each call; a failed parse clears the static and
        // returns null.
        if (_instance == null)
        {
            _instance = new MissionInfoList();
        }

        if (_instance.LoadFromJson(json) == false)
        {
            _instance = null;
        }
        return _instance;
    }

    public static MissionInfoList CreateFromResource(string resourceName)
    {
        // Parses only when nothing is cached; after that the resource name is ignored and a
        // differing name is only logged.
        if (_instance == null)
        {
            _instance = new MissionInfoList();
            if (_instance.LoadFromResource(resourceName) == true)
            {
                mResourceName = resourceName;
            }
            else
            {
                _instance = null;
            }
        }
        if (mResourceName != resourceName)
        {
            Debug.Log("Warning: Trying to load database of resource name: " + resourceName + ", but already loaded: " + mResourceName);
        }
        return _instance;
    }

    public bool LoadFromResource(string resourceName)
    {
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        // Switches the calling thread to the invariant culture for good, so culture-sensitive
        // number parsing uses a period.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        return LoadFromJson(asset.text);
    }

    public bool LoadFromJson(string json)
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
        if (data == null)
        {
            return false;
        }

        if (data.Count <= 0)
        {
            return false;
        }

        // First pass counts enabled records; the second pass must skip the same ones, because
        // Enabled then serves as the write index into an array of exactly that size.
        int Enabled = 0;
        bool bTmp = false;
        for (int C = 0; C < data.Count; C++)
        {
            data[C].Read("enabled", ref bTmp);
            if(bTmp)
                Enabled++;
        }

        mItems = new MissionInfo[Enabled];


        Enabled = 0;
        for (int It = 0; It < data.Count; It++)
        {
            data[It].Read("enabled", ref bTmp);
            if (!bTmp)
                continue;

            mItems[Enabled] = new MissionInfo();
            data[It].Read("enabled", ref mItems[Enabled].mEnabled);
            data[It].Read("uuid", ref mItems[Enabled].mUUID);
            data[It].Read("name", ref mItems[Enabled].mName);
            data[It].Read("starreq", ref mItems[Enabled].mStarReq);
            data[It].Read("description", ref mItems[Enabled].mDescription);
            data[It].Read("regionname", ref mItems[Enabled].mRegionName);
            data[It].Read("reg", ref mItems[Enabled].mRegion);
            data[It].Read("seq", ref mItems[Enabled].mSeq);
            data[It].Read("purchasableuuid", ref mItems[Enabled].mPurchasableUuid);
            data[It].Read("unlockableuuid", ref mItems[Enabled].mUnlockableUuid);
            data[It].Read("spritesheet", ref mItems[Enabled].mSpriteSheet);
            data[It].Read("startpoint", ref mItems[Enabled].mStartPoint);

            data[It].Read("bundle", ref mItems[Enabled].mBundle);
            data[It].Read("version", ref mItems[Enabled].mVersion);
            data[It].Read("scene0", ref mItems[Enabled].mScene0);
            data[It].Read("scene1", ref mItems[Enabled].mScene1);
            data[It].Read("scene2", ref mItems[Enabled].mScene2);
            data[It].Read("missionhd", ref mItems[Enabled].mMissionHD);
            data[It].Read("worldhd", ref mItems[Enabled].mWorldHD);
            data[It].Read("s1name", ref mItems[Enabled].mS1.mName);
            data[It].Read("s1pri", ref mItems[Enabled].mS1.mSilverInitial);
            data[It].Read("s1sec", ref mItems[Enabled].mS1.mSilverSubsequent);
            data[It].Read("s2name", ref mItems[Enabled].mS2.mName);
            data[It].Read("s2pri", ref mItems[Enabled].mS2.mSilverInitial);
            data[It].Read("s2sec", ref mItems[Enabled].mS2.mSilverSubsequent);
            data[It].Read("s3name", ref mItems[Enabled].mS3.mName);
            data[It].Read("s3pri", ref mItems[Enabled].mS3.mSilverInitial);
            data[It].Read("s3sec", ref mItems[Enabled].mS3.mSilverSubsequent);
            data[It].Read("s4name", ref mItems[Enabled].mS4.mName);
            data[It].Read("s4pri", ref mItems[Enabled].mS4.mSilverInitial);
            data[It].Read("s4sec", ref mItems[Enabled].mS4.mSilverSubsequent);
            data[It].Read("s5name", ref mItems[Enabled].mS5.mName);
            data[It].Read("s5pri", ref mItems[Enabled].mS5.mSilverInitial);
            data[It].Read("s5sec", ref mItems[Enabled].mS5.mSilverSubsequent);
            data[It].Read("gold", ref mItems[Enabled].mGold);
            // Appends the platform suffix only to non-empty bundle names, so null or empty names
            // are left as they are.
            if (!string.IsNullOrEmpty(mItems[Enabled].mBundle))
                mItems[Enabled].mBundle += "_android";

            int nTmp = 0;
            data[It].Read("type", ref nTmp);
            mItems[Enabled].mType = (MissionInfo.MissionType)nTmp;



            // Builds a new five-slot array for each mission that holds references to the star
            // objects read above, not copies of them.
            mItems[Enabled].mStarInfo = new MissionInfo.StarInfo[5];
            mItems[Enabled].mStarInfo[0] = mItems[Enabled].mS1;
            mItems[Enabled].mStarInfo[1] = mItems[Enabled].mS2;
            mItems[Enabled].mStarInfo[2] = mItems[Enabled].mS3;
            mItems[Enabled].mStarInfo[3] = mItems[Enabled].mS4;
            mItems[Enabled].mStarInfo[4] = mItems[Enabled].mS5;

            string catSplit = string.Empty;
            data[It].Read("catreq", ref catSplit);
            // Example: catreq "13, 14" gives [13, 14], since int.TryParse accepts surrounding
            // spaces; a part that fails to parse, such as the empty piece in "13,,14", becomes 0
            // in its slot.
            if(catSplit.Length > 0)
            {
                string[] catSplitList = catSplit.Split(',');
                mItems[Enabled].mCatReq = new int[catSplitList.Length];
                for (int i = 0; i < catSplitList.Length; i++)
                {
                    int.TryParse(catSplitList[i], out mItems[Enabled].mCatReq[i]);
                }
            }

            Enabled++;
        }
        return true;
    }

    public void LoadThumbnails()
    {
        foreach (MissionInfo curItem in mItems)
        {
        }
    }

    public int GetNumItems()
    {
        if (mItems == null)
        {
            return 0;
        }

        return mItems.Length;
    }

    public MissionInfo GetItem(int id)
    {
        // The index counts enabled missions only, in JSON order, and is not bounds-checked.
        return mItems[id];
    }

    public MissionInfo FindMissionInfoByUuid(string uuid)
    {
        // Plain string equality on uuid; returns the first match or null, and mItems must already
        // be loaded.
        foreach (MissionInfo curItem in mItems)
        {
            if (curItem.mUUID == uuid)
            {
                return curItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first mission whose region and sequence both match, or null.
    /// </summary>
    public MissionInfo FindMissionInfoByRegion(int region, int mission)
    {
        foreach (MissionInfo curItem in mItems)
        {
            if (curItem.mRegion == region && curItem.mSeq == mission)
            {
                return curItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Full scan counting the loaded missions of type SCRAMBLE.
    /// </summary>
    public int GetNumScrambleMissions()
    {
        int scrambleMissions = 0;
        foreach (MissionInfo curItem in mItems)
        {
            if (curItem.mType == MissionInfo.MissionType.SCRAMBLE)
            {
                scrambleMissions++;
            }
        }
        return scrambleMissions;
    }

    /// <summary>
    /// seqId is matched against mSeq, not an array index, and only among SCRAMBLE missions; returns
    /// null if none matches.
    /// </summary>
    public MissionInfo GetScrambleMission(int seqId)
    {
        foreach (MissionInfo curItem in mItems)
        {
            if (curItem.mType == MissionInfo.MissionType.SCRAMBLE && curItem.mSeq == seqId)
            {
                return curItem;
            }
        }
        return null;
    }

	/// <summary>
	/// Returns the first FREEFLIGHT mission in array order, or null if none is loaded.
	/// </summary>
	public MissionInfo GetFreeFlightMission()
	{
		foreach (MissionInfo curItem in mItems)
		{
			if (curItem.mType == MissionInfo.MissionType.FREEFLIGHT)
			{
				return curItem;
			}
		}
		return null;
	}
}
