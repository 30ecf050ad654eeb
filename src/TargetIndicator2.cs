/*
 * Places a UI image over a target transform each frame by projecting the target's position, raised
 * by mWorldOffsetY, through the main camera. AUTO mode hides the image outside a min/max distance,
 * and ALWAYS_OFF stops updates. Instances come from the TargetIndicators pool, and OnEnable
 * restores the mode and ranges captured in Awake, so a reused instance starts from its inspector
 * values. It drops its target when MsgGoDestroyed reports that object.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using eV;

public class TargetIndicator2 : MonoBehaviour 
{
	public enum MODE
	{
		AUTO,
		ALWAYS_ON,
		ALWAYS_OFF,
	}
	public Transform mTarget;
	public float mWorldOffsetY;
	public Vector2 mScreenOffset;
	[Header("Visibility")]
	public MODE mMode;
	public float mMinDist;
	public float mMaxDist;

	private float mMinDistSqu;
	private float mMaxDistSqu;
	/// <summary>
	/// Inspector values captured in Awake and copied back on every OnEnable.
	/// </summary>
	public MODE mSaveMode;
	public float mSaveMinDist;
	public float mSaveMaxDist;

	private Image mImage;

    public void Awake()
    {
        mSaveMode = mMode;
        mSaveMinDist = mMinDist;
        mSaveMaxDist = mMaxDist;

        mImage = GetComponentInChildren<Image>();

		MsgGoDestroyed.Add(HandleGoDestroyed);
    }

	void HandleGoDestroyed(com.ootii.Messages.IMessage msg)
	{
		MsgGoDestroyed data = (MsgGoDestroyed)msg.Data;

		if (mTarget == null)
		{
			return;
		}

		// Clearing the target and switching off keeps Update from reading a destroyed transform.
		if (mTarget.gameObject == data.mGameObject)
		{
			mTarget = null;
			mMode = MODE.ALWAYS_OFF;
		}
	}

	public static TargetIndicator2 Spawn(TargetIndicator2 prefab, Transform attachTo, float yOffset)
	{
		if (prefab == null)
		{
			return(null);
		}

		Transform t = PoolManager.Pools["TargetIndicators"].Spawn(prefab.transform);

		if (t == null)
		{
			return(null);
		}

		TargetIndicator2 h = t.GetComponent<TargetIndicator2>();

		if (h == null)
		{
			return(null);
		}
		h.mTarget = attachTo;
		h.mWorldOffsetY = yOffset;

		return(h);
	}

	public static void Despawn(TargetIndicator2 h)
	{
		if (h == null)
		{
			return;
		}

		// An inactive instance is already parked in the pool, so it is not despawned again.
		if (h.gameObject.activeSelf == false)
		{
			return;
		}
		h.Despawn();
	}
	public void Despawn()
	{
		if (this.gameObject.activeSelf == false)
		{
			return;
		}

		PoolManager.Pools["TargetIndicators"].Despawn(transform);
	}

	public void OnEnable()
	{
		mMode = mSaveMode;
		mMinDist = mSaveMinDist;
		mMaxDist = mSaveMaxDist;

		UpdatePrecalcs();
 
		SetMode(mMode);
	}

	public void Update()
	{
		if (mMode == MODE.ALWAYS_OFF || Camera.main == null)
		{
            return;
		}

		if (mMode == MODE.AUTO)
		{
			// Handle distance
			float distSqu = Camera.main.transform.DistanceToSqr(mTarget);
		
			// Squared values are compared, so with mMinDist 10 a distance of 5 gives 25 < 100 and
			// hides the image.
			if ((distSqu < mMinDistSqu) || (distSqu > mMaxDistSqu))
			{
				mImage.enabled = false;
				return;
			}
		}

		// Get the screen position.
		Vector3 screenPos;
		Vector3 worldPos;

		worldPos = mTarget.position;
		worldPos.y += mWorldOffsetY;

		screenPos = Camera.main.WorldToScreenPoint(worldPos);

		// Don't show if behind us
		if (screenPos.z < 0)
		{
			mImage.enabled = false;
			return;
		}

		// Turn on rendering since we are in front of us.
		mImage.enabled = true;

		// The image is placed at the projected pixel coordinates with z zeroed, shifted by
		// mScreenOffset.
		screenPos.z = 0;
		screenPos.x += mScreenOffset.x;
		screenPos.y += mScreenOffset.y;

		// Update the indicator 
		this.transform.position = screenPos;
	}
	private void UpdatePrecalcs()
	{
		// Called only from OnEnable, so distance changes made later take effect on the next
		// enable.
		mMinDistSqu = mMinDist * mMinDist;
		mMaxDistSqu = mMaxDist * mMaxDist;
	}
	public void SetMode(MODE m)
	{
		mMode = m;

		if (mMode == MODE.ALWAYS_ON)
		{
			// Both fixed modes hide the image here; under ALWAYS_ON, Update turns it back on while
			// the target is in front of the camera.
			mImage.enabled = false;
		}
		else if (mMode == MODE.ALWAYS_OFF)
		{
			mImage.enabled = false;
		}
	}
}
