/*
 * Moves this UI element every frame so it sits over the target's screen position, or pins it to a
 * screen edge or corner when the target is off-screen or behind the camera. Update does nothing
 * until the target, the aircraft and the main camera all exist. It projects the target through the
 * main camera, then turns the pixel position into an anchored offset from the screen centre
 * divided by the element's world scale. The RectTransform is cached in Awake, so Update relies on
 * Awake having run first.
 */
using eV.Audio;
using eV.Base;
using eV.Managers;
using UnityEngine;
using UnityEngine.UI;

public class HudRadialDirIndicator : MonoBehaviour
{
    public Transform mAircraft;
    public Transform mTarget;
    public float mRadius;
    public Vector2 mCenterOffset;

    [Range(0, 359)] public float mPointerAzimuth;

    public Transform Aircraft
    {
        get => mAircraft;
        set => mAircraft = value;
    }

    public Transform Target
    {
        get => mTarget;
        set => mTarget = value;
    }

    private RectTransform mRt;

    /// <summary>
    /// Caches the RectTransform that Update repositions, so this component must sit on a UI object.
    /// </summary>
    private void Awake()
    {
        mRt = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (mTarget == null)
        {
            return;
        }

        if (mAircraft == null)
        {
            return;
        }

        if (Camera.main == null)
        {
            return;
        }

        Vector2 newAnchoredPos;

        // WorldToScreenPoint returns pixels measured from the bottom-left corner, with z as depth
        // along the camera's view; a negative z means the point is behind the camera.
        Vector3 pos = Camera.main.WorldToScreenPoint(mTarget.transform.position);
        // The target is in front and inside the screen, so its offset from the screen centre is
        // used. Example: on a 1920x1080 screen at scale 1, a target at pixel (1440, 540) gives an
        // anchored position of (480, 0).
        if (pos.z > 0 &&
            pos.x > 0 && pos.x < Screen.width &&
            pos.y > 0 && pos.y < Screen.height)
        {
            newAnchoredPos.y = (pos.y - Camera.main.pixelHeight / 2f) / mRt.transform.lossyScale.y;
            newAnchoredPos.x = (pos.x - Camera.main.pixelWidth / 2f) / mRt.transform.lossyScale.z;
        }
        else
        {
            // When the point is behind the camera, its projected x and y are negated before the
            // edge tests below.
            if (pos.z < 0)
            {
                pos.x *= -1;
                pos.y *= -1;
            }

            var newPos = new Vector2(pos.x, pos.y);
            bool shouldReset = true;

            // The target is in front but off-screen. An axis that lies outside the screen is
            // pinned to the matching half-width or half-height edge, while an axis still inside
            // keeps its offset from the centre. Example: 1920 wide at scale 1 with pos.x 2500
            // gives x = 960.
            if (pos.z >= 0)
            {
                if (newPos.x > Screen.width)
                {
                    newPos.x = Screen.width / 2f / mRt.transform.lossyScale.z;
                    shouldReset = false;
                }
                else if (newPos.x < 0)
                {
                    newPos.x = -(Screen.width / 2f / mRt.transform.lossyScale.z);
                    shouldReset = false;
                }
                else
                {
                    newPos.x = (newPos.x - Screen.width / 2f) / mRt.transform.lossyScale.z;
                }

                if (newPos.y > Screen.height)
                {
                    newPos.y = Screen.height / 2f / mRt.transform.lossyScale.y;
                    shouldReset = false;
                }
                else if (newPos.y < 0)
                {
                    newPos.y = -(Screen.height / 2f / mRt.transform.lossyScale.y);
                    shouldReset = false;
                }
                else
                {
                    newPos.y = (newPos.y - Screen.height / 2f) / mRt.transform.lossyScale.z;
                }
            }
            else
            {
                // Behind the camera, both axes are always pinned, which places the element in a
                // corner. The side is chosen by where the negated point lies relative to the
                // screen centre.
                shouldReset = false;
                if (newPos.x < Screen.width / 2f)
                {
                    newPos.x = -(Screen.width / 2f / mRt.transform.lossyScale.z);
                }
                else
                {
                    newPos.x = Screen.width / 2f / mRt.transform.lossyScale.z;
                }

                if (newPos.y < Screen.height / 2f)
                {
                    newPos.y = -(Screen.height / 2f / mRt.transform.lossyScale.y);
                }
                else
                {
                    newPos.y = Screen.height / 2f / mRt.transform.lossyScale.y;
                }
            }


            newAnchoredPos.y = newPos.y;
            newAnchoredPos.x = newPos.x;
        }


        // Both branches assign x and y, so newAnchoredPos is fully set before this assignment.
        mRt.anchoredPosition = newAnchoredPos;
    }
}
