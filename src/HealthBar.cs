using UnityEngine;
using PathologicalGames;

/// <summary>
/// Screen-space bar from the "TargetIndicators" pool that follows a world transform every frame.
/// </summary>
public class HealthBar : MonoBehaviour {

	// The Y added to the position
	public float mYOffset = 0f;
	// The amount added to the screen position
	public Vector2 mScreenOffset;
	// Our visual value for the progress
	[Range(0f, 1f)]
	public float mValue;
	public UnityEngine.UI.Image mBarFull = null;
	public UnityEngine.UI.Image mBarEmpty = null;
	// The object that we're showing the health bar for
	public Transform mAttachTo = null;

	// Static function to Spawn a health bar
	public static HealthBar Spawn( HealthBar prefab, Transform attachTo, float yOffset )
	{
		// Get a clone from the pool
		if( prefab == null )
		{
			return null;
		}

		// Returns null if the prefab is missing, the spawn fails, or the clone has no HealthBar,
		// so callers must check.
		SpawnPool pool = PoolManager.Pools["TargetIndicators"];
		Transform clone1 = pool.Spawn( prefab.transform );
		if( clone1 == null )
		{
			return null;
		}

		HealthBar clone2 = clone1.GetComponent<HealthBar>();
		if( clone2 == null )
		{
			return null;
		}

		clone2.mAttachTo = attachTo;
		clone2.mYOffset = yOffset;

		return clone2;
	}

	// Static function to despawn a health bar
	public static void Despawn( HealthBar h )
	{
		if( h == null )
		{
			return;
		}

		h.Despawn();
	}

	// Returns this health bar to the pool
	public void Despawn()
	{
		// Cleared before going back to the pool, so a reused bar does not keep the old target.
		mAttachTo = null;
		SpawnPool pool = PoolManager.Pools["TargetIndicators"];
		pool.Despawn(this.transform);
	}

	public void SetValue( float v )
	{
		// Expected in 0..1, the range fillAmount uses.
		mValue = v;
		mBarFull.fillAmount = mValue;
	}

	public void Update()
	{
		Set3dPos( mAttachTo.position );
	}

	public void Set3dPos( Vector3 position )
	{
		position.y += this.mYOffset;

		Vector3 screenPos = Camera.main.WorldToScreenPoint( position );
		// Negative z means the point is behind the camera, where the projected x and y are
		// mirrored. So the bar is hidden.
		if( screenPos.z < 0 )
		{
			mBarFull.enabled = false;
			mBarEmpty.enabled = false;
		}
		else
		{
			mBarFull.enabled = true;
			mBarEmpty.enabled = true;
		}

		// z is zeroed and the pixel offset added, so the result is used as a screen position
		// directly.
		screenPos.z = 0f;
		screenPos.x += mScreenOffset.x;
		screenPos.y += mScreenOffset.y;
		this.transform.position = screenPos;
	}
}
