/*
 * Loads ad placement records, with per-platform placement ids and reward amounts, from a JSON text
 * resource into one shared AdsInfoList. CreateFromResource caches the first successful load in a
 * static instance and returns it on later calls, logging a warning if a different resource name is
 * requested. A failed load clears the cache, so the next call retries.
 */
using UnityEngine;
using LitJson;
using System.Threading;
using System.Globalization;

//! @brief Represents a single ad placement and its rewards
[System.Serializable]
public class AdsInfo
{
    public int mUUID;           //!< unique id of the ad placement
    public string mName;
    public string mIosId;
    public string mGoogleId;
    public int mSilverAward;
    public int mDropsAward;

    /// <summary>
    /// Filled from the JSON key "bonuspct", not from a key matching this field's name.
    /// </summary>
    public int mPctBonus;
}

//! @brief List of ad placements, loaded from a json resource
[System.Serializable]
public class AdsInfoList
{
    // Items
    public AdsInfo[] mItems;

    static AdsInfoList _instance = null;
    static string mResourceName;

    // Public Interface
    public static AdsInfoList CreateFromResource( string resourceName )
    {
        if( _instance == null )
        {
            _instance = new AdsInfoList();
            if( _instance.LoadFromResource( resourceName ) == true )
            {
                mResourceName = resourceName;
            }
            else
            {
                _instance = null;
            }
        }

        if( mResourceName != resourceName )
        {
            Debug.Log( "Warning: Trying to load database of resource name: " + resourceName + ", but already loaded: " + mResourceName );
        }

        return _instance;
    }

    public bool LoadFromResource( string resourceName )
    {
        Debug.Log( "loading from resource" );

        TextAsset asset = Resources.Load( resourceName ) as TextAsset;

        // Sets the current thread to the invariant culture before parsing, so number text does not
        // depend on the device locale; the change is not undone afterwards.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        Debug.Log( "LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n" );
        JsonData jd = LitJson.JsonMapper.ToObject( asset.text );

        if( jd == null )
        {
            return false;
        }

        // A JSON root with no elements returns false without touching mItems.
        if( jd.Count <= 0 )
        {
            return false;
        }

        mItems = new AdsInfo[ jd.Count ];
        for( int i = 0; i < jd.Count; ++i )
        {
            mItems[ i ] = new AdsInfo();
            jd[ i ].Read( "uuid", ref mItems[ i ].mUUID );
            jd[ i ].Read( "name", ref mItems[ i ].mName );
            jd[ i ].Read( "iosid", ref mItems[ i ].mIosId );
            jd[ i ].Read( "googleid", ref mItems[ i ].mGoogleId );
            jd[ i ].Read( "silveraward", ref mItems[ i ].mSilverAward );
            jd[ i ].Read( "dropsaward", ref mItems[ i ].mDropsAward);
            jd[ i ].Read( "bonuspct", ref mItems[i].mPctBonus);
        }

        return true;
    }

    public int GetNumItems()
    {
        if( mItems == null )
        {
            return 0;
        }
        return mItems.Length;
    }

    /// <summary>
    /// The argument is used as an array position in mItems and is not matched against mUUID; it
    /// must be below GetNumItems().
    /// </summary>
    public AdsInfo GetItem( int id )
    {
        return mItems[ id ];
    }
}
