/*
 * Request record for one bundle asset; the loaders fill in its object, its progress and its done
 * and error flags.
 */
using UnityEngine;

public class BundleAsset
{
	public Object			unityObject;
	
	public string			bundleName;
	public string			assetName;
	public uint				version;	
	public bool				isDone;
	public bool				isError;
	public float			progress;
		
	public BundleAsset( string _bundleName, string _assetName, uint _version)
	{
		unityObject = null;
		bundleName	= _bundleName;
		assetName	= _assetName;
		version		= _version;
	}
}
