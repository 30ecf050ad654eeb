/*
 * Loads aircraft records from JSON, given directly or as a text asset, into one list held in a
 * static field, and answers lookups by index or uuid. CreateFromResource parses only when nothing
 * is cached and then keeps returning that list, while CreateFromJson reparses into the same object
 * on every call. LoadThumbnails fills each record's sprite from the sheet and sprite names the
 * loader read, and FreeThumbnails drops those references.
 */
using System;
using UnityEngine;

[Serializable]
public class AircraftInfoList
{
    /// <summary>
    /// Replaced as a whole by each successful LoadFromJson; a failed parse returns before this is
    /// assigned, so the old array stays.
    /// </summary>
    public AircraftInfo[] mItems;

    /// Callbacks used to load the contents of the database
    public static AircraftInfoList CreateFromJson(string json)
    {
        // Reuses the cached object, so reparsing overwrites the items that earlier callers already
        // hold; on failure the static is cleared and null is returned.
        if(_instance == null)
        {
            _instance = new AircraftInfoList();
        }

        if(_instance.LoadFromJson(json) == false)
        {
            _instance = null;
        }
        return _instance;
    }

    public static AircraftInfoList CreateFromResource(string resourceName)
    {
        // Parses only when nothing is cached; after that any name is ignored, the cached list is
        // returned and a differing name is just logged.
        if(_instance == null)
        {
            _instance = new AircraftInfoList();
            if(_instance.LoadFromResource(resourceName) == true)
            {
                mResourceName = resourceName;
            }
            else
            {
                _instance = null;
            }
        }
        if(mResourceName != resourceName)
        {
            Debug.Log("Warning: Trying to load database of resource name: " + resourceName + ", but already loaded: " + mResourceName);
        }
        return _instance;
    }

    public bool LoadFromResource(string resourceName)
    {
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        // Switches the whole calling thread to the invariant culture, which stays in effect after
        // this returns, so culture-sensitive number parsing uses a period.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        // The resource must exist and be a TextAsset; otherwise asset is null and reading text
        // throws.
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


        mItems = new AircraftInfo[data.Count];

        for (int It = 0; It < data.Count; It++)
        {
            mItems[It] = new AircraftInfo();
            data[It].Read("uuid", ref mItems[It].mUUID);
            data[It].Read("name", ref mItems[It].mName);
            data[It].Read("description", ref mItems[It].mDescription);
            data[It].Read("bundlename", ref mItems[It].mBundle);
            data[It].Read("version", ref mItems[It].mVersion);
            data[It].Read("prefabname", ref mItems[It].mPrefabName);
            data[It].Read("prefablocked", ref mItems[It].mPrefabLocked);
            data[It].Read("thumbsheet", ref mItems[It].mThumbSheetName);
            data[It].Read("thumb", ref mItems[It].mThumbName);
            data[It].Read("aircrafttype", ref mItems[It].mAircraftType);
            data[It].Read("camdist", ref mItems[It].mCamDist);
            data[It].Read("hitpoints", ref mItems[It].mHitPoints);
            data[It].Read("armor", ref mItems[It].mArmor);
            data[It].Read("statspeed", ref mItems[It].mStatSpeed);
            data[It].Read("statarmor", ref mItems[It].mStatArmor);
            data[It].Read("stathandling", ref mItems[It].mStatHandling);
            data[It].Read("stata2a", ref mItems[It].mStatA2A);
            data[It].Read("stata2g", ref mItems[It].mStatA2G);

            // Replace web comps. with platform name
            if (!string.IsNullOrEmpty(mItems[It].mBundle))
                mItems[It].mBundle += "_android";
        }
        return true;
    }

    public void LoadThumbnails()
    {
        foreach (AircraftInfo curItem in mItems)
        {
            curItem.mThumbnail = eV.SpriteHelpers.LoadFromSheetResource(curItem.mThumbSheetName, curItem.mThumbName);
        }
    }

    public void FreeThumbnails()
    {
        foreach (AircraftInfo curItem in mItems)
        {
            curItem.mThumbnail = null;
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

    public AircraftInfo GetItem(int id)
    {
        // No bounds check: id must be in 0 to GetNumItems() - 1 or the array access throws.
        return mItems[id];
    }

    public AircraftInfo GetItemFromUuid(uint uuid)
    {
        // Linear scan returning the first uuid match, or null if none; mItems must already be
        // loaded, since iterating null throws.
        foreach (AircraftInfo curItem in mItems)
        {
            if (curItem.mUUID == uuid)
            {
                return curItem;
            }
        }
        return null;
    }

    static AircraftInfoList _instance = null;
    static string mResourceName;
}
