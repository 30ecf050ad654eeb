using UnityEngine;

/// <summary>
/// The first on-screen stick, driven by VirtualJoystickManager: SetZeroPos places the centre
/// where the touch starts, and OnDrag deflects the stick, reaching full deflection at mRadius
/// pixels. The deflection (-1 to 1 on each axis) is written to AircraftControllerScreen.gStick1X
/// and gStick1Y, the vertical axis flipped when mInvertY is set.
/// </summary>
public class VirtualJoystick : MonoBehaviour
{
    public float mRadius = 100f;
    public bool mInvertY = false;

    private Vector2 mZeroPos;

    /// <summary>
    /// Also centres the stick.
    /// </summary>
    public void SetZeroPos(Vector2 pos)
    {
        mZeroPos = pos;
        AircraftControllerScreen.gStick1X = 0f;
        AircraftControllerScreen.gStick1Y = 0f;
    }

    public void OnDrag(Vector2 pos)
    {
        Vector2 stick = Vector2.ClampMagnitude(pos - mZeroPos, mRadius) / mRadius;
        AircraftControllerScreen.gStick1X = stick.x;
        AircraftControllerScreen.gStick1Y = mInvertY ? -stick.y : stick.y;
    }
}
