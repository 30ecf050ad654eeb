/*
 * Loads achievement records from a JSON text resource into one shared AchievementInfoList and
 * serves them by array position or by id. CreateFromResource keeps the first successfully loaded
 * list in a static field and returns it on every later call; a different resource name passed
 * after that only logs a warning. LoadFromResource reads the JSON root as an array and builds one
 * AchievementInfo per element.
 */
using UnityEngine;
using LitJson;
using System.Threading;
using System.Globalization;

[System.Serializable]
public class AchievementInfo
{
    /// <summary>
    /// What an achievement counts; mAchType holds it as an int, numbered as in
    /// Databases/Achievements.json.
    /// </summary>
    public enum ACH_TYPE
    {
        COMPLETED_MISSION = 0,
        DROP_BOMBS = 1,
        AIRPLANES_UNLOCK = 2,
        TIME_IN_MISSION = 3,
        TIME_FLOWN = 4,
        AIR_TARGETS_DESTROYED = 5,
        SEA_TARGETS_DESTROYED = 6,
        GROUND_TARGETS_DESTROYED = 7,
        STARS = 8,
        RINGS_HIT = 9,
        GOLD_PLANES_UNLOCKED = 10,
        BULLETS_FIRED = 11,
        SILVER_EARNED = 12,
        SUPPLY_DROPS = 13,
        ITEMS_SPOTTED = 14,
        BIRDS_KILLED = 15,
    }

    public int mId;
    public string mName;
    /// <summary>
    /// Kept as a plain int with no check against ACH_TYPE, so an unknown type number is stored as
    /// it is.
    /// </summary>
    public int mAchType;
    public string mDescription;
    public string mSpriteSheet;
    public string mSprite;
    public int mIntValue1;
    public int mIntValue2;
    public string mStrValue;
}

//! @brief List of achievements, loaded from a json resource
[System.Serializable]
public class AchievementInfoList
{
    // Items
    public AchievementInfo[] mItems;

    static AchievementInfoList _instance = null;
    static string mResourceName;

    // Public Interface
    public static AchievementInfoList CreateFromResource( string resourceName )
    {
        if( _instance == null )
        {
            _instance = new AchievementInfoList();
            if( _instance.LoadFromResource( resourceName ) == true )
            {
                mResourceName = resourceName;
            }
            else
            {
                // On a failed load the cache is cleared and mResourceName is left unchanged, so
                // the next call tries loading again.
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

        // Switches the current thread to the invariant culture before parsing, so number text does
        // not depend on the device locale; the change stays in force for later code on this
        // thread.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        Debug.Log( "LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n" );
        JsonData jd = LitJson.JsonMapper.ToObject( asset.text );

        if( jd == null )
        {
            return false;
        }

        // An empty JSON array counts as a failed load and leaves mItems as it was.
        if( jd.Count <= 0 )
        {
            return false;
        }

        mItems = new AchievementInfo[ jd.Count ];
        // Element i of the JSON array becomes mItems[i], so the file's order sets each item's
        // index for GetItem.
        for( int i = 0; i < jd.Count; ++i )
        {
            mItems[ i ] = new AchievementInfo();
            jd[ i ].Read( "id", ref mItems[ i ].mId );
            jd[ i ].Read( "name", ref mItems[ i ].mName );
            jd[ i ].Read( "type", ref mItems[ i ].mAchType );
            jd[ i ].Read( "description", ref mItems[ i ].mDescription );
            jd[ i ].Read( "spritesheet", ref mItems[ i ].mSpriteSheet );
            jd[ i ].Read( "sprite", ref mItems[ i ].mSprite );
            jd[ i ].Read( "intvalue1", ref mItems[ i ].mIntValue1 );
            jd[ i ].Read( "intvalue2", ref mItems[ i ].mIntValue2 );
            jd[ i ].Read( "strvalue", ref mItems[ i ].mStrValue );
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

    public AchievementInfo GetItem( int idx )
    {
        // idx is a position in mItems, not an mId, and must be from 0 to GetNumItems() - 1.
        return mItems[ idx ];
    }

    public AchievementInfo GetItemById( int id )
    {
        // Linear search that returns the first item whose mId matches, so with duplicate ids the
        // earlier one wins; when none match, the first item in the list is returned.
        foreach( AchievementInfo item in mItems )
        {
            if( item.mId == id )
            {
                return item;
            }
        }

        // Shouldnt hit this point
        return mItems[ 0 ];
    }
}
