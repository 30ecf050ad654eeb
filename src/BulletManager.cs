/*
 * Pre-instantiates 100 bullets for each prefab in mProjectilePrefabs at Start and hands them out
 * in rotation from a per-type cursor. A request is matched to a prefab by the runtime type of the
 * projectile passed in.
 */
using UnityEngine;

[DisallowMultipleComponent()]
public class BulletManager : MonoBehaviour
{
	private const int MAX_BULLETS_PER_TYPE = 100;
	private const int MAX_BULLET_TYPES = 4;

	public ProjectileBullet[]	mProjectilePrefabs;

	private ProjectileBullet[,]	mBullets;
	private int[] 				mBulletIndex;

	private void Start ()
	{
		mBullets = new ProjectileBullet[mProjectilePrefabs.Length, MAX_BULLETS_PER_TYPE];
		mBulletIndex = new int[mProjectilePrefabs.Length];

		for( int i = 0; i < mProjectilePrefabs.Length; i++ )
		{
			mBulletIndex[i] = 0;
			for( int j = 0; j < MAX_BULLETS_PER_TYPE; j++ )
			{
				mBullets[i,j] = (ProjectileBullet)GameObject.Instantiate( mProjectilePrefabs[i], transform );
				mBullets[i,j].Init();
			}
		}
	}

	private void Update ()
	{
		for( int i = 0; i < mProjectilePrefabs.Length; i++ )
		{
			for( int j = 0; j < MAX_BULLETS_PER_TYPE; j++ )
			{
				if( !mBullets[i,j].IsAlive() )
					continue;
			}
		}
	}

	public ProjectileBullet RequestBullet ( ProjectileBase bulletType )
	{
		int idx = GetIndexByType( bulletType );
		// After 100 requests for one type the cursor wraps, so the oldest bullet is handed out
		// again whatever its state.
		ProjectileBullet bullet = mBullets[idx, mBulletIndex[idx] ];
		mBulletIndex[idx]++;

		if( mBulletIndex[idx] >= MAX_BULLETS_PER_TYPE )
			mBulletIndex[idx] = 0;
		return bullet;
	}

	private int GetIndexByType ( ProjectileBase bulletType )
	{
		for( int i = 0; i < mProjectilePrefabs.Length; i++ )
		{
			if( mProjectilePrefabs[i].GetType() == bulletType.GetType() )
				return i;
		}
		// Unmatched types fall back to the first prefab's pool.
		return 0;
	}
}
