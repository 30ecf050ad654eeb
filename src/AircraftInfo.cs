/*
 * Serializable data record for one aircraft: its identifiers, asset and thumbnail names, a
 * thumbnail Sprite and integer stat values, with no methods of its own.
 */
using UnityEngine;
using LitJson;

//! @brief Represents a single aircraft
[System.Serializable]
public class AircraftInfo
{
    public uint mUUID;           //!< unique id of the aircraft
    public string mName;
    public string mDescription;
    public string mBundle;
    public uint mVersion;
    public string mPrefabName;
    public string mPrefabLocked;

    public string   mThumbName;
    public string   mThumbSheetName;
    /// <summary>
    /// The only field that holds a loaded asset rather than a name or a number.
    /// </summary>
    public Sprite   mThumbnail;

    public int      mAircraftType;

    public int      mHitPoints;
    public int      mArmor;
    public int      mStatSpeed;
    public int      mStatArmor;
    public int      mStatHandling;
    public int      mStatA2A;
    public int      mStatA2G;
    public int      mCamDist;
}
