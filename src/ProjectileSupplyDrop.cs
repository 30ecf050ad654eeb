/*
 * Marks the projectile as a supply drop. All other behaviour comes from ProjectileBase.
 */
using UnityEngine;

public class ProjectileSupplyDrop : ProjectileBase
{
	private void Awake()
	{
		mType = TYPE.SUPPLY;
	}
}
