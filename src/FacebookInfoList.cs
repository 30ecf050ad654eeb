/*
 * Reads feed entries, each with a numeric type and reference, a title, a description and image and
 * click addresses, from JSON given directly or through a text asset, and keeps one shared list in
 * a static field. CreateFromResource parses once and returns the cached list afterwards, while
 * CreateFromJson reparses into the same object on each call. GetNumItems and GetItem then expose
 * the parsed array.
 */
using System;
using UnityEngine;

[Serializable]
public class FacebookInfo
{
    public int mType;
    /// <summary>
    /// Filled from the JSON key reference.
    /// </summary>
    public int mReferance;
    public string mTitle;
    public string mDescription;
    public string mImageURL;
    public string mClickURL;
}

[Serializable]
public class FacebookInfoList
{
    public FacebookInfo[] mItems;
    static FacebookInfoList _instance = null;
    static string mResourceName;

    public static FacebookInfoList CreateFromJson(string json)
    {
        if (_instance == null)
        {
            _instance = new FacebookInfoList();
        }

        // On failure the static is cleared and null is returned, though an object callers already
        // hold keeps its earlier items.
        if (_instance.LoadFromJson(json) == false)
        {
            _instance = null;
        }
        return _instance;
    }

    public static FacebookInfoList CreateFromResource(string resourceName)
    {
        if (_instance == null)
        {
            _instance = new FacebookInfoList();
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
        // Sets the invariant culture on the calling thread for the rest of its life, so
        // culture-sensitive number parsing uses a period.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        return LoadFromJson(asset.text);
    }

    public bool LoadFromJson(string jsonStr)
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(jsonStr);
        if (data == null)
        {
            return false;
        }

        if (data.Count <= 0)
        {
            return false;
        }

        // Entries map one to one and in order to the parsed JSON elements.
        mItems = new FacebookInfo[data.Count];

        for (int It = 0; It < data.Count; It++)
        {
            mItems[It] = new FacebookInfo();
            data[It].Read("type", ref mItems[It].mType);
            data[It].Read("reference", ref mItems[It].mReferance);
            data[It].Read("title", ref mItems[It].mTitle);
            data[It].Read("description", ref mItems[It].mDescription);
            data[It].Read("imageurl", ref mItems[It].mImageURL);
            data[It].Read("clickurl", ref mItems[It].mClickURL);
        }
        return true;
    }

    public int GetNumItems()
    {
        if (mItems == null)
        {
            return 0;
        }

        return mItems.Length;
    }

    public FacebookInfo GetItem(int id)
    {
        // Unchecked index; the valid range is 0 to GetNumItems() - 1.
        return mItems[id];
    }
}
