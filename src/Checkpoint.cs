/*
 * A trigger volume whose mode picks its material and whether mCurrentObject shows. In CURRENT mode
 * it reacts when entered by a Player-tagged object carrying AircraftBase. It then sends hit
 * messages, including a second one when the aircraft's roll is within 20 degrees of the
 * checkpoint's. It can also award scramble points and destroy itself.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public bool mOnlyTriggerOnce;
	public float mVisDistance;
	public float mFadeRange;
	public enum MODE
	{
		NORMAL,
		CURRENT,
		INACTIVE,
	}

	public MODE mMode;
	public Material mNormal;
	public Material mCurrent;
	public Material mInactive;
	public GameObject mCurrentObject;

	[Header("Scramble Features")]
	public bool mDestroyAndPointsWhenHit;
	public int mPoints;
	public ScoreBlip mPointsPrefab;

	public MODE Mode
	{
		set { SetMode(value);}
	}

	Renderer mRenderer;
	bool mReached;

	void Awake()
	{
		// these may not be pre-set if checkpoints were spawned
		mRenderer = GetComponent<Renderer>();

		if (mCurrentObject != null)
		{
			mCurrentObject.SetActive(false);
		}

		// Applies the serialized mode now that the renderer is known. Any SetMode call made
		// earlier only stored the mode.
		SetMode(mMode);
	}

	void Start()
	{
		mReached = false;
	}

	public void SetMode(MODE m)
	{
		mMode = m;

		if (mRenderer == null)
		{
			return;
		}
		switch (mMode)
		{
		case MODE.NORMAL:
			mRenderer.material = mNormal;
			if (mCurrentObject != null)
			{
				mCurrentObject.SetActive(false);
			}
			break;
		case MODE.CURRENT:
			mRenderer.material = mCurrent;
			if (mCurrentObject != null)
			{
				mCurrentObject.SetActive(true);
			}
			break;
		// INACTIVE, and any other value, uses mNormal with the highlight hidden.
		default:
			mRenderer.material = mNormal;
			if (mCurrentObject != null)
			{
				mCurrentObject.SetActive(false);
			}
			break;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// This is set only when mOnlyTriggerOnce is on, so later entries are ignored after the
		// first counted hit.
		if (mReached)
			return;

		if (mMode != MODE.CURRENT)
			return;

		if (other.gameObject.tag != "Player")
		{
			return;
		}

		AircraftBase player = other.gameObject.GetComponent<AircraftBase>();
		if (null == player)
		{
			return;
		}

		// flag one time hits.
		if (mOnlyTriggerOnce)
		{
			mReached = true;
		}

		MsgPlayerVsCheckpoint msg = new MsgPlayerVsCheckpoint();
		msg.mCheckpoint = this.gameObject;
		msg.mPlayer = other.gameObject;
		msg.mHitCenter = true;
		msg.mHitOrient = false;

		Vector3 playerPosInCheckpointCoordinateSystem = transform.InverseTransformPoint(player.transform.position);
		playerPosInCheckpointCoordinateSystem.z = 0.0f;

		float playerRoll = player.GetRollInDegrees();
		float checkPointRotZ = transform.localEulerAngles.z;

		// make orientation values -180 ~ 180
		while (checkPointRotZ > 180) checkPointRotZ -= 360;
		while (checkPointRotZ < -180) checkPointRotZ += 360;

		// The z rotation is first brought into -180..180, so 350 becomes -10. A roll of 5 then
		// differs by 15, which is inside the 20 degree window.
		float diffZ = playerRoll - checkPointRotZ;
		if (diffZ < 20.0f && diffZ > -20.0f)
		{
			msg.mHitOrient = true;
		}

		MsgPlyrHitChkPt.Send(msg);

		if (msg.mHitCenter)
		{
			Debug.Log("PLYR_HIT_CKPT\n");
		}

        if (msg.mHitOrient)
        {
            MsgPlyrHitChkPtRot.Send(msg);

			Debug.Log("PLYR_HIT_CKPT_ROTATE\n");
        }

		// award points.
		if (mDestroyAndPointsWhenHit)
		{
			MsgAddScramblePoints.Send(mPoints);
			// Points are sent even when they are zero. The score popup needs both a prefab and a
			// positive amount.
			if (mPointsPrefab != null && mPoints > 0)
			{
				ScoreBlip.Spawn(mPointsPrefab, transform.position, mPoints);
			}
			Destroy(gameObject);
		}
	}
}
