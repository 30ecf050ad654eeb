/*
 * Turns pointer drags from UI event callbacks into pan and tilt on the CamAircraft that the camera
 * manager finds under the name "CamPlayer". The press and release handlers only record the pointer
 * position, and each drag sends the movement since the last event at quarter scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CamAircraftPanner : MonoBehaviour 
{
    [Header("Debug")]
    public Vector2 mOldPosition;
    public Vector2 mDeltaMove;
    private float mDeltaThreshold;
    public float mDeltaThresholdConst = 10.0f;

    private CamAircraft mCamAircraft;

	// Use this for initialization
	void Start () 
    {
        // The lookup happens in Start, so drag events before then have no camera to move.
        mCamAircraft = eV.CameraManager.instance.Find("CamPlayer").GetComponent<CamAircraft>();
	}
	
    public void OnPress(UnityEngine.EventSystems.BaseEventData data)
    {
        // The 'as' cast yields null for event data that is not pointer data.
        PointerEventData ped = data as PointerEventData;

        mOldPosition = ped.position;
    }

    public void OnRelease(UnityEngine.EventSystems.BaseEventData data)
    {
        PointerEventData ped = data as PointerEventData;

        mOldPosition = ped.position;
    }
    public void OnMouseDrag(UnityEngine.EventSystems.BaseEventData data)
    {
        PointerEventData ped = data as PointerEventData;

        mDeltaMove = ped.position - mOldPosition;

        // The threshold starts at 0, so the first nonzero drag makes it negative and movement
        // starts at once; a zero-length drag resets it to mDeltaThresholdConst, and the next drags
        // must then add up to more than that many pixels.
        mDeltaThreshold -= mDeltaMove.magnitude;

        if (mDeltaThreshold < 0)
        {
            mCamAircraft.MoveHorz(mDeltaMove.x * 0.25f);
            mCamAircraft.MoveVert(mDeltaMove.y * 0.25f);
        }
        else
        {
            mDeltaThreshold = mDeltaThresholdConst;
        }

        mOldPosition = ped.position;
    }
}
