/*
 * Moves a HUD pointer each frame to show the velocity vector. The angle-of-attack components
 * stored by SetAoAComponents are negated, scaled by mPixelPerDeg and clamped to ±mPixelMax on each
 * axis. Example: x=3 at 10 px/deg with a maximum of 25 gives -30, clamped to -25.
 */
using UnityEngine;

public class HudVelocityVector : MonoBehaviour
{
	public float mPixelPerDeg;
	public float mPixelMax;
    public RectTransform mImgPointer;
    Vector2 mAoAComponents;

    // Update is called once per frame
    void Update()
    {
        Recalc();
    }

    void Recalc()
    {
        Vector3 posVV = new Vector3();

        posVV.x = -mAoAComponents.x * mPixelPerDeg;
        posVV.y = -mAoAComponents.y * mPixelPerDeg;
        posVV.x = Mathf.Clamp(posVV.x, -mPixelMax, mPixelMax);
        posVV.y = Mathf.Clamp(posVV.y, -mPixelMax, mPixelMax);
        posVV.z = 0;
        mImgPointer.localPosition = posVV;
    }

	public void SetAoAComponents( float x, float y )
	{
		mAoAComponents.x = x;
		mAoAComponents.y = y;
	}
}
