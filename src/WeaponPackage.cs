using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One loadout mounted on an aircraft (a gun pair, a bomb rack, the camera...). It holds the
/// AircraftWeaponBase components below it; fire input from AircraftWeaponSystem reaches all of them
/// at once.
/// </summary>
public class WeaponPackage : MonoBehaviour
{
	public PurchasablesInfo.CATEGORIES mCategory;

	public List<AircraftWeaponBase> mWeapons = new List<AircraftWeaponBase>();

	void Awake()
	{
		GatherWeapons();
	}

	/// <summary>
	/// Collects the active weapons on this object and its children, replacing the earlier list.
	/// </summary>
	public void GatherWeapons()
	{
		mWeapons.Clear();
		mWeapons.AddRange(GetComponentsInChildren<AircraftWeaponBase>());
	}

	public PurchasablesInfo.CATEGORIES GetCategory()
	{
		return mCategory;
	}

	/// <summary>
	/// The first weapon stands for the package (heat, reload). Null for an empty package.
	/// </summary>
	public AircraftWeaponBase GetActiveWeapon()
	{
		if (mWeapons.Count <= 0)
		{
			return null;
		}
		return mWeapons[0];
	}

	/// <summary>
	/// True while the fire button is held on any of the weapons.
	/// </summary>
	public bool IsFiring()
	{
		foreach (AircraftWeaponBase w in mWeapons)
		{
			if (w.IsFirePressed())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Total ammo left over all weapons. -1 (unlimited, no number shown) when any weapon is
	/// unlimited.
	/// </summary>
	public int GetAmmoCount()
	{
		int total = 0;
		foreach (AircraftWeaponBase w in mWeapons)
		{
			int count = w.GetAmmoCount();
			if (count < 0)
			{
				return -1;
			}
			total += count;
		}
		return total;
	}

	public void SetClassify(Classify c)
	{
		foreach (AircraftWeaponBase w in mWeapons)
		{
			w.SetClassify(c);
		}
	}

	public void FireWeaponsPressed()
	{
		foreach (AircraftWeaponBase w in mWeapons)
		{
			w.FirePressed();
		}
	}

	public void FireWeaponsReleased()
	{
		foreach (AircraftWeaponBase w in mWeapons)
		{
			w.FireReleased();
		}
	}
}
