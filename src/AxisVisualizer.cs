/*
 * Places two UI markers along X and Y axes to show a 2D input value, and sizes a dead-zone image
 * on the same scale. Values in -1..1 map to offsets of up to half the axis length on either side
 * of centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class AxisVisualizer : MonoBehaviour
{
    [Range(-1.0f, 1.0f)]
    public float mX;
    [Range(-1.0f, 1.0f)]
    public float mY;
    [Range(-1.0f, 1.0f)]
    public float mDeadZone;

    public float mXAxisLength;
    public float mYAxisLength;
    public RectTransform mXMarker;
    public RectTransform mYMarker;
    public RectTransform mImgDeadZone;

    // =========================================================
    // 
    // =========================================================
    public void SetDeadZone(float x, float y)
    {
        if(mImgDeadZone != null)
        {
            // The size uses the full axis length because the box spans both sides of centre: a
            // dead zone of 0.25 on a 200 axis gives 50 wide, or ±25, which matches the marker
            // offsets.
            mImgDeadZone.sizeDelta = new Vector2(x * mXAxisLength, y * mYAxisLength);
        }
    }

    // =========================================================
    // 
    // =========================================================
    public void SetValue(Vector2 val)
    {
        mX = val.x;
        mY = val.y;

        Vector3     pos;

        // With mX 0.5 and length 200, x comes out as 50. The markers are not null-checked, so both
        // must be assigned before SetValue runs.
        pos.x = mX * mXAxisLength * 0.5f;
        pos.y = 0.0f;
        pos.z = 0.0f;
        mXMarker.localPosition = pos;

        // pos.z stays 0 from above; only x and y are switched for the Y marker.
        pos.x = 0.0f;
        pos.y = mY * mYAxisLength * 0.5f;
        mYMarker.localPosition = pos;
    }
}
