using UnityEngine;

/// <summary>
/// What GameLogic holds for the aircraft shown in the hangar: the uuid asked for, its flying and
/// locked prefabs (from Resources or a bundle), their instances, and who to tell once loaded.
/// </summary>
public class HangarAircraftData
{
	public delegate void LoadComplete(bool success);

	public uint mUuid;
	public LoadComplete mOnLoadComplete;

	public GameObject mAircraftPrefab;
	public GameObject mLockedPrefab;
	public GameObject mAircraftInstance;
	public GameObject mLockedInstance;

	public BundleAsset mAirplaneBundleAsset;
	public BundleAsset mLockedBundleAsset;
}
