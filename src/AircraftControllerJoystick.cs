/*
 * Keeps an input multiplexer reference and raw and adjusted stick vectors, and returns copies of
 * the stick vectors through two getters.
 */
using UnityEngine;

public class AircraftControllerJoystick : MonoBehaviour
{
    public AircraftInputMultiplexer     inputMultiplexer;
    private float                       mCurDeltaThrottle;
    private bool                        mCtlAltIsActive;


    Vector2                             mStick1Raw;
    Vector2                             mStick1Adjusted;
    
	public Vector2 GetRawStick()
	{
		return mStick1Raw;
	}

	public Vector2 GetStick()
	{
		return mStick1Adjusted;
	}
}
