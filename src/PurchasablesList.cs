/*
 * Defines store items and the list that loads them from JSON, keeping only records whose enabled
 * flag is true. LoadFromJson makes two passes over the parsed data, first counting enabled records
 * to size the array exactly and then filling it in order, so array positions and JSON positions
 * diverge once a record is skipped. One shared instance lives in a static field:
 * CreateFromResource parses once and caches, and CreateFromJson reparses into the same object.
 * Lookups scan linearly by uuid, category number or any of three store product ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PurchasablesInfo
{
    public uint mUUID;               //uuid
    public uint mParentUUID;         //parent

    public int mSortOrder;

    /// <summary>
    /// Read from the JSON key owned at load time; nothing in this file changes it afterwards.
    /// </summary>
    public bool mOwned;

    public string mName;             //name
    public string mShortName;        //shortname
    public string mResource;         //resource
    public float mUSD;               //priceusd
    /// <summary>
    /// Kept as a raw int so it can be compared with CATEGORIES values, for example 13 for PLANES.
    /// </summary>
    public int mCategory;           //cat
    public string mDescription;      //description
    public int mGold;                //gold
    public int mSilver;              //silver
    public string mChildUuids;       //childuuids
    public bool mConsumable;         //consumable
    public string mIosId;            //iosid
    public string mGoogleId;         //googleid
    public string mAmazonId;         //amazonid
	/// <summary>
	/// The loader never sets this; it stays null unless other code assigns it.
	/// </summary>
	public Sprite mThumbnail;
    public float mFloat1;          //float1
    public string mDropSpriteSheet;
    public string mDropSprite;
    public int mDropCategory;
    public int mDropContribution;
    public int mAwardSilver;
    public int mAwardGold;
    public int mAwardDrops;

	/// <summary>
	/// Members after MONEY take consecutive values: UNLOCKS is 12, PLANES 13, and so on up to
	/// DEPTHCHARGES at 28 and MAX at 29. Inserting a member shifts every later number, so cat
	/// values in the data would then map to different members.
	/// </summary>
	public enum CATEGORIES
	{
		EMPTY   = 0,        // EMPTY UUID FOR MISSION ONLY PACKAGES

		MONEY   = 11,       // MONEY PACKAGES
		UNLOCKS     ,       // WE REMEMBER!  PACKAGES
		PLANES      ,       // PLANES PACKAGES
		GUNS        ,       // GUNS PACKAGES
		BOMBS       ,       // BOMBS PACKAGES
		DROPS       ,       // DROPS PACKAGES
		ENGINES     ,       // ENGINES PACKAGES
		ARMOR       ,       // ARMOR PACKAGES
		RADAR       ,       // RADAR PACKAGES
		RADIO       ,       // RADIO PACKAGES
		CAMERA      ,       // CAMERA PACKAGES
		ROCKETS     ,       // ROCKETS PACKAGES
		STOREPACKAGES,      // STORE PACKAGES
		UPSELLPACKAGES,     // UPSELL PACKAGES
		TORPEDOS    ,       // TORPEDOS PACKAGES
		MISSIONS    ,       // MISSIONS PACKAGES
		REWARDS     ,       // REWARDS!!! (using it to track rewards video)
		DEPTHCHARGES,      // DEPTH CHARGES
		MAX         ,       // SET MAXIMUM VALUE
	}

    /// <summary>
    /// Every value is explicit and gaps are allowed, so adding a member does not renumber the
    /// others.
    /// </summary>
    public enum ITEMS
    {
        TEXAN = 13001000,
        TEXAN_PREMIUM = 13002000,
        WILDCAT = 13003000,
        WILDCAT_PREMIUM = 13004000,
        SKYTRAIN = 13005000,
        SKYTRAIN_PREMIUM = 13006000,
        DAUNTLESS = 13007000,
        DAUNTLESS_PREMIUM = 13008000,
        SENTINEL = 13009000,
        SENTINEL_PREMIUM = 13010000,
        HELLCAT = 13011000,
        HELLCAT_PREMIUM = 13012000,
        CATALINA = 13013000,
        CATALINA_PREMIUM = 13014000,
        AVENGER = 13015000,
        AVENGER_PREMIUM = 13016000,
        CORSAIR = 13017000,
        CORSAIR_PREMIUM = 13018000,
        PITTS = 13040000,
        PITTS_PREMIUM = 13041000,
        THUNDERBOLT = 13044000,
    };
}

[Serializable]
public class PurchasablesInfoList
{
    public PurchasablesInfo[] mItems;
	static PurchasablesInfoList _instance = null;
	static string mResourceName;

    /// Callbacks used to load the contents of the database
    public static PurchasablesInfoList CreateFromJson(string json)
	{
		// Reparses into the cached object on every call; a failed parse clears the static and
		// returns null, while objects already handed out keep their old items.
		if(_instance == null)
		{
			_instance = new PurchasablesInfoList();
		}

		if(_instance.LoadFromJson(json) == false)
		{
			_instance = null;
		}
		return _instance;
	}

	public static PurchasablesInfoList CreateFromResource(string resourceName)
	{
		// Loads only when nothing is cached; later calls return the cached list regardless of name
		// and log when the name differs.
		if(_instance == null)
		{
			_instance = new PurchasablesInfoList();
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
		// Changes the culture of the calling thread for good, so the logged separator and
		// culture-sensitive parsing use a period.
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
		// asset is null when the resource is missing or is not a TextAsset, and reading text then
		// throws.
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

        // First pass counts enabled records so the array has no empty slots. Example: three
        // records with enabled true, false, true give Enabled = 2.
        int Enabled = 0;
        bool bTmp = false;
        for (int C = 0; C < data.Count; C++)
        {
            data[C].Read("enabled", ref bTmp);
            if(bTmp)
                Enabled++;
        }

        mItems = new PurchasablesInfo[Enabled];

        // The second pass reuses Enabled as the write index and must select exactly the records
        // counted above; otherwise the index runs past the array or leaves null slots. In the
        // example, record 0 goes to slot 0 and record 2 to slot 1.
        Enabled = 0;
        for (int It = 0; It < data.Count; It++)
        {
            data[It].Read("enabled", ref bTmp);
            if (!bTmp)
                continue;

            mItems[Enabled] = new PurchasablesInfo();
            data[It].Read("uuid", ref mItems[Enabled].mUUID);             //uuid
            data[It].Read("parent", ref mItems[Enabled].mParentUUID);       //parent
            data[It].Read("sortorder", ref mItems[Enabled].mSortOrder);     //sortorder
            data[It].Read("owned", ref mItems[Enabled].mOwned);           //owned
            data[It].Read("name", ref mItems[Enabled].mName);               //name
            data[It].Read("shortname", ref mItems[Enabled].mShortName);      //shortname
            data[It].Read("priceusd", ref mItems[Enabled].mUSD);            //priceusd
            data[It].Read("cat", ref mItems[Enabled].mCategory);            //cat
            data[It].Read("description", ref mItems[Enabled].mDescription);    //description
            data[It].Read("resource", ref mItems[Enabled].mResource);        //resource
            data[It].Read("gold", ref mItems[Enabled].mGold);              //gold
            data[It].Read("silver", ref mItems[Enabled].mSilver);            //silver
            data[It].Read("childuuids", ref mItems[Enabled].mChildUuids);     //childuuids
            data[It].Read("consumable", ref mItems[Enabled].mConsumable);     //consumable
            data[It].Read("iosid", ref mItems[Enabled].mIosId);             //iosid
            data[It].Read("googleid", ref mItems[Enabled].mGoogleId);         //googleid
            data[It].Read("amazonid", ref mItems[Enabled].mAmazonId);          //amazonid
            data[It].Read("float1", ref mItems[Enabled].mFloat1);           //float1

            data[It].Read("dropspritesheet", ref mItems[Enabled].mDropSpriteSheet);           //DropSpriteSheet
            data[It].Read("dropsprite", ref mItems[Enabled].mDropSprite);           //DropSprite
            data[It].Read("dropcat", ref mItems[Enabled].mDropCategory);           //DropCategory
            data[It].Read("dropcontribution", ref mItems[Enabled].mDropContribution);           //DropContribution

            data[It].Read("awardgold", ref mItems[Enabled].mAwardGold);           //awardgold
            data[It].Read("awardsilver", ref mItems[Enabled].mAwardSilver);           //awardsilver
            data[It].Read("awarddrops", ref mItems[Enabled].mAwardDrops);           //awarddrops

            Enabled++;
        }
        return true;
    }

	public void LoadThumbnails()
	{
		foreach(PurchasablesInfo curItem in mItems)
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

	public PurchasablesInfo GetItem(int id)
	{
		// id is a position among enabled items, not the JSON record index; it must be in 0 to
		// GetNumItems() - 1.
		return mItems[id];
	}

    /// <summary>
    /// The first match in array order wins; returns null if no enabled item has this uuid.
    /// </summary>
    public PurchasablesInfo FindItemByUuid(uint itemUuid)
    {
        for(int It = 0; It < mItems.Length; It++)
        {
            if(mItems[It].mUUID == itemUuid)
            {
                return mItems[It];
            }
        }
        return null;
    }

    /// <summary>
    /// Always returns a new array, empty when nothing matches, built by comparing the raw category
    /// int.
    /// </summary>
    public PurchasablesInfo[] FindItemsByCat(int category)
    {
        List<PurchasablesInfo> catItems = new List<PurchasablesInfo>();
        for (int It = 0; It < mItems.Length; It++)
        {
            if (mItems[It].mCategory == category)
            {
                catItems.Add(mItems[It]);
            }
        }
        return catItems.ToArray();
    }

    /// <summary>
    /// For each item in order, compares the given id with all three store id fields and returns the
    /// first item where any of them is equal, or null.
    /// </summary>
    public PurchasablesInfo FindItemByProductId(string productId)
    {
        List<PurchasablesInfo> catItems = new List<PurchasablesInfo>();
        for (int It = 0; It < mItems.Length; It++)
        {
            if (mItems[It].mGoogleId == productId || mItems[It].mIosId == productId || mItems[It].mAmazonId == productId)
            {
                return mItems[It];
            }
        }
        return null;
    }
}
