/*
 * Holds keyboard settings: a multiplexer reference, elevator, aileron and flap values, fixed
 * elevator and aileron rates of 1, and a throttle rate.
 */
using UnityEngine;

public class AircraftControllerKeyboard : MonoBehaviour
{
    public AircraftInputMultiplexer     inputMultiplexer;
    private float                       mElevatorSetting;
    private const float                 mElevatorRate = 1.0f;
    private float                       mAileronSetting;
    private const float                 mAileronRate = 1.0f;
    private float                       mFlaps;
    public float                        mThrottleRate = 0.2f;
}
