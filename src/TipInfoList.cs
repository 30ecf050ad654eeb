/*
 * Holds one shared list of tip strings read from JSON, either raw text or a Resources text asset.
 * The static creators build or reuse a single instance and fill mItems through LoadFromJson. They
 * drop the instance when loading fails, and callers read tips by index, count or at random.
 */
using UnityEngine;
using LitJson;
using System.Globalization;
using System.Threading;

[System.Serializable]
public class TipInfoList
{
	private static TipInfoList _instance = null;
	
	private static string mResourceName;
	
	public TipInfo[] mItems;
	
	public TipInfoList()
	{
	}

	public static TipInfoList CreateFromJson( string json )
	{
		if (_instance == null)
		{
			_instance = new TipInfoList();
		}
		
		// Every call reloads the shared instance and replaces mItems. A failed load sets it to
		// null, so the next call builds a fresh instance.
		if (!_instance.LoadFromJson(json))
		{
			_instance = null;
		}
		
		return _instance;
	}
	
	public static TipInfoList CreateFromResource( string resourceName )
	{
		if (_instance == null)
		{
			_instance = new TipInfoList();

			if ( _instance.LoadFromResource( resourceName ) )
			{
				mResourceName = resourceName;
			}
			else
			{
				_instance = null;
			}
		}
		
		// Only the first successfully loaded name is kept. A later call with another name logs
		// this warning and returns the list already loaded.
		if ( mResourceName != resourceName )
		{
			Debug.Log( "Warning: Trying to load database of resource name: " + resourceName + ", but already loaded: " + mResourceName );
		}
		
		return _instance;
	}

	
	public bool LoadFromResource( string resourceName )
	{
		TextAsset temp = Resources.Load( resourceName ) as TextAsset;
		
		// The culture change stays on the calling thread after this method returns.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;		// HACK, BEC OF JSON PARSE STUPDITY
		Debug.Log( "LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n" );
		
		return LoadFromJson( temp.text );
	}

	public bool LoadFromJson( string jsonStr )
	{
		JsonData jsonData = JsonMapper.ToObject( jsonStr );
		
		if ( jsonData == null )
		{
			return false;
		}
		
		if ( jsonData.Count <= 0 )
		{
			return false;
		}
		
		mItems = new TipInfo[ jsonData.Count ];
		
		for ( int idx = 0; idx < jsonData.Count; idx++ )
		{
			mItems[ idx ] = new TipInfo();
			
			jsonData[ idx ].Read( "tips", ref mItems[ idx ].mTip );
		}
		
		return true;
	}

	public int GetNumItems()
	{
		if ( mItems == null )
		{
			return 0;
		}
		
		return mItems.Length;
	}
	
	public TipInfo GetItem( int id )
	{
		return mItems[ id ];
	}
	
	public string GetItemRandom()
	{
		// The integer Range excludes its upper bound, so the index stays between 0 and Length - 1.
		int index = UnityEngine.Random.Range( 0, mItems.Length );
		return mItems[ index ].mTip;
	}

}
