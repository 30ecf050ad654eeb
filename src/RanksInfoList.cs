/*
 * Holds rank definitions read from a JSON text asset in one shared list and maps a star count to a
 * rank. CreateFromResource loads once and caches, and FindRankByStars relies on the array order
 * the JSON provides.
 */
using System;
using UnityEngine;

[Serializable]
public class RanksInfo
{
    public int mRankId;              //rankid
    public string mRank;        //rank
    public int mStarThreshold;   //minimumstars
    public int mSilverAward;     //silveraward
    public int mDropsAward;      //dropsaward
    public float mMultiplier;	//multiplier
}

[Serializable]
public class RanksInfoList
{
    public RanksInfo[] mItems;
    static RanksInfoList _instance = null;
    static string mResourceName;

    /// Callbacks used to load the contents of the database
    public static RanksInfoList CreateFromResource(string resourceName)
    {
        if (_instance == null)
        {
            _instance = new RanksInfoList();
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
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        // Parsing happens here rather than in a separate LoadFromJson, so this list can only be
        // loaded from a resource.
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(asset.text);
        if (data == null)
        {
            return false;
        }

        if (data.Count <= 0)
        {
            return false;
        }


        mItems = new RanksInfo[data.Count];

        for (int It = 0; It < data.Count; It++)
        {
            mItems[It] = new RanksInfo();
            data[It].Read("rankid", ref mItems[It].mRankId);             
            data[It].Read("rank", ref mItems[It].mRank);     
            data[It].Read("minimumstars", ref mItems[It].mStarThreshold);
            data[It].Read("silveraward", ref mItems[It].mSilverAward);
            data[It].Read("dropsaward", ref mItems[It].mDropsAward);
			data[It].Read("multiplier", ref mItems[It].mMultiplier);
        }
        return true;
    }

	public int GetNumItems()
	{
		if(mItems == null)
		{
			return 0;
		}

		return mItems.Length;
	}

	public RanksInfo GetItem(int id)
	{
		// Unchecked index into the ranks in JSON order.
		return mItems[id];
	}

    /// <summary>
    /// Assumes thresholds ascend through the array and returns the last rank whose threshold is at
    /// most stars. With thresholds 0, 10, 25: stars 12 stops at index 2 and returns index 1; stars
    /// 30 never stops and gets the last rank. stars must reach the first threshold, or It - 1 is -1
    /// and the access throws.
    /// </summary>
    public RanksInfo FindRankByStars(int stars)
    {
        for (int It = 0; It < mItems.Length; It++)
        {
            if (stars < mItems[It].mStarThreshold)
            {
                return mItems[It - 1];
            }
        }
        // Reached when stars meet or exceed every threshold, including the top one.
        return (mItems[mItems.Length - 1]);
    }
}
