using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick of the flight HUD. A touch on it sets the centre, dragging away from the
/// centre deflects the stick, reaching full deflection at Radius pixels, and the deflection (-1 to
/// 1 on each axis) is written to AircraftControllerScreen.gStick1X and gStick1Y. InvertY flips the
/// vertical axis. Releasing the touch, or Clear, centres the stick.
/// </summary>
public class VirtualJoystick2 : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private float mRadius = 100f;
    private bool mInvertY = false;
    private Vector2 mZeroPos;

    public float Radius
    {
        get { return mRadius; }
        set { mRadius = value; }
    }

    public bool InvertY
    {
        get { return mInvertY; }
        set { mInvertY = value; }
    }

    public void Clear()
    {
        AircraftControllerScreen.gStick1X = 0f;
        AircraftControllerScreen.gStick1Y = 0f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mZeroPos = eventData.position;
        Clear();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Example with radius 100: a drag 50 px right and 200 px up gives (0.24, 0.97), clamped
        // to the unit circle.
        Vector2 stick = Vector2.ClampMagnitude(eventData.position - mZeroPos, mRadius) / mRadius;
        AircraftControllerScreen.gStick1X = stick.x;
        AircraftControllerScreen.gStick1Y = mInvertY ? -stick.y : stick.y;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Clear();
    }
}
