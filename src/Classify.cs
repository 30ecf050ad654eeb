/*
 * Tags GameObjects with category flags and a team. The extension methods query those flags,
 * treating an object with no Classify component as matching nothing and having no categories.
 */
using UnityEngine;
using System;

public static class GameObjectExtensions
{
	public static bool Is(this GameObject g, Classify.C c)
	{
		Classify comp = g.GetComponent<Classify>();
		if (comp == null)
		{
			return false;
		}
		return comp.Is(c);
	}

	public static bool IsExactly(this GameObject g, Classify.C c)
	{
		Classify comp = g.GetComponent<Classify>();
		if (comp == null)
		{
			return false;
		}
		return comp.IsExactly(c);
	}

	public static Classify.C Cats(this GameObject g)
	{
		Classify comp = g.GetComponent<Classify>();
		if (null == comp)
		{
			return 0;
		}
		return comp.mCats;
	}
}

[DisallowMultipleComponent]
public class Classify : MonoBehaviour
{
	public string mDisplayName;

	[Flags]
	public enum C
	{
		/// <summary>
		/// Each member is a single bit, so categories combine in one mask.
		/// </summary>
		FRIENDLY = 1 << 0,		//team 1
		ENEMY = 1 << 1,			//team 2
		NEUTRAL = 1 << 2,		//team 3
		AIR = 1 << 3,
		LAND = 1 << 4,
		SEA = 1 << 5,
		PRACTICE = 1 << 6,
		COMBAT = 1 << 7,
		X00000100 = 1 << 8,
		X00000200 = 1 << 9,
		X00000400 = 1 << 10,
		X00000800 = 1 << 11,
		RUNWAY = 1 << 12,
		AIRCRAFT = 1 << 13,
		GEN_TARGET = 1 << 14,
		BALLOON = 1 << 15,
		SHIP = 1 << 16,
		BUILDING = 1 << 17,
		CHECKPOINT = 1 << 18,
		ENDPOINT = 1 << 19,
		ZONE = 1 << 20,
		WEAPON = 1 << 21,
		UNDERWATER = 1 << 22,
		ANIMAL = 1 << 23,
		GROUP1 = 1 << 24,
		GROUP2 = 1 << 25,
		GROUP3 = 1 << 26,
		GROUP4 = 1 << 27,
		GROUP5 = 1 << 28,
		GROUP6 = 1 << 29,
		GROUP7 = 1 << 30,
	}
	[EnumFlags]
	public C mCats;

	public enum Team
	{
		TEAM1,
		TEAM2,
		TEAM3,
		TEAM4,
	}
	public Team mTeam;
	public PlayerStat mPlayerStat;

	public bool Is(C cats)
	{
		// Returns true when every requested flag is set, with extra flags allowed. With
		// ENEMY|AIR|AIRCRAFT, Is(ENEMY|AIR) is true but IsExactly(ENEMY|AIR) is false, and Is(0)
		// is always true.
		return (cats & mCats) == cats;
	}
	public bool IsExactly(C cats)
	{
		return cats == mCats;
	}
}
