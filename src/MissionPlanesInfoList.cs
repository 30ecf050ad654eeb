using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionPlanesInfo
{
    public string mMission;
    public List<uint> mPlanes;
}

/// <summary>
/// Turns a table with one row per plane into per-mission plane lists. Mission columns are matched
/// by key position, not by name.
/// </summary>
[Serializable]
public class MissionPlanesInfoList
{
    public MissionPlanesInfo[] mItems;
    static MissionPlanesInfoList _instance = null;
    static string mResourceName;
    Dictionary<string, List<int>> mMissionPlanesData;

    public static MissionPlanesInfoList CreateFromResource(string resourceName)
    {
        if (_instance == null)
        {
            _instance = new MissionPlanesInfoList();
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
        Debug.Log("loading from resource");
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(asset.text);
        if (data == null)
        {
            return false;
        }

        if (data.Count <= 0)
        {
            return false;
        }


        //lets instantiate our Mission Planes Info array using the # of missions in the json from our data
        mMissionPlanesData = new Dictionary<string, List<int>>(data.Count);
        //the first indexer stores the information of each mission and each listed mission plane but we want to skip the first two items as they are not relevant to the information we need to store
        //we only need the mission uuid as well as the list of planes available for that mission
        mItems = new MissionPlanesInfo[data[0].Keys.Count - 2];
        //also for the same reason we will set a counter variable to track keys in the indexer and start the array after the second index
        int currentKey = 0;

        foreach(string key in data[0].Keys)
        {
            if (currentKey < 2)
            {
                currentKey++;
                continue;
            }

            mItems[currentKey - 2] = new MissionPlanesInfo();
            mItems[currentKey - 2].mPlanes = new List<uint>();
            mItems[currentKey - 2].mMission = key;
            currentKey++;
        }
        

        //now lets start filling the arrays with our data
        //we will start with the missions listed per plane first as that is how the json is formatted
        for (int It = 0; It < data.Count; It++)
        {
            uint guid = 0;
            data[It].Read("guid", ref guid);
            //we will again use a counter to skip the first two indexes
            currentKey = 0;
            // A row with more keys than the first row writes past the end of mItems and throws.
            foreach (string key in data[It].Keys)
            {
                if(currentKey < 2)
                {
                    currentKey++;
                    continue;
                }

                uint missionData = 0;
                data[It].Read(key, ref missionData);
                // Only a value of exactly 1 adds the plane, and any other number leaves it out.
                // Example: guid 13001000 with 1 under a mission key joins that mission's list.
                if(missionData == 1)
                {
                    mItems[currentKey - 2].mPlanes.Add(guid);
                }
                currentKey++;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter the table. Returns null
    /// when the uuid has no column.
    /// </summary>
    public List<uint> GetPlanesInMission(string missionUuid)
    {
        //let's loop through our information and save the planes listed into a list, then return that list
        for(int i = 0; i < mItems.Length; i++)
        {
            if (mItems[i].mMission == missionUuid)
            {
                return mItems[i].mPlanes;
            }
        }
        return null;
    } 
}
