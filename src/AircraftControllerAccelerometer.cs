/*
 * Turns device tilt into stick input. It optionally averages recent accelerometer samples in a
 * ring buffer and projects the result onto two axes fixed by Recalibrate. It then applies a dead
 * zone, sensitivity scale, clamp and optional squaring, and sends x to aileron and inverted y to
 * elevator on the multiplexer.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class AircraftControllerAccelerometer : MonoBehaviour
{
    private const int                   MAX_SAMPLES = 10;

    public AircraftInputMultiplexer     inputMultiplexer;

    /// <summary>
    /// Capped at MAX_SAMPLES so the buffer index stays in range; 0 turns smoothing off.
    /// </summary>
    [Range(0, MAX_SAMPLES)]
    public int                          mSmoothFrames;

    [Range(0f, 1f)]
    public float                        mXDeadZone = 0.1f;
    [Range(0f, 1f)]
    public float                        mYDeadZone = 0.1f;

    public bool                         mSquareX;
    public bool                         mSquareY;

    [Header("Sensitivity")]
    [MinMaxRange(1,10)]
    public FloatRange                   mXSensRange;
    [Range(0f, 1f)]
    public float                        mXSens;

    [MinMaxRange(1,10)]
    public FloatRange                   mYSensRange;
    [Range(0f, 1f)]
    public float                        mYSens;

    private int                         mSampleIndex;

    private const float                 DEG90 = Mathf.PI / 2;
    /// <summary>
    /// Scales stay 1 until SetSensitivity is called, because Start does not apply mXSens or mYSens.
    /// </summary>
    private float                       mXScale = 1;
    private float                       mYScale = 1;
    private Vector3                     mBasisY = new Vector3();
    private Vector3                     mBasisZ = new Vector3();

    private Vector2                     mStick1Raw;
    private Vector2                     mStick1Adjusted;

    private Vector3[]                   mSamples = new Vector3[MAX_SAMPLES];
    private Vector3                     mCur = new Vector3();

    private void Start()
    {
        Recalibrate();
    }

    private void Update()
    {
        if (mSmoothFrames > 0)
        {
            // The index advances before the write, so with 3 frames it cycles 1, 2, 0. Right after
            // Recalibrate, the mean still includes zeroed slots.
            mSampleIndex++;
            if (mSampleIndex > mSmoothFrames - 1) mSampleIndex = 0;
            mSamples[mSampleIndex] = Input.acceleration;
            mCur = mSamples[0];

            for (int i = 1; i < mSmoothFrames; i++)
            {
                mCur += mSamples[i];
            }
            mCur.x /= mSmoothFrames;
            mCur.y /= mSmoothFrames;
            mCur.z /= mSmoothFrames;
        }
        else
        {
            mCur = Input.acceleration;
        }

        mStick1Raw.x = mCur.DotXZ(mBasisZ);
        mStick1Adjusted.x = ApplyDeadZone (mStick1Raw.x, mXDeadZone);
		mStick1Adjusted.x *= mXScale;
        mStick1Adjusted.x = Mathf.Clamp(mStick1Adjusted.x, -1f, 1f);
        if (mSquareX)
        {
            mStick1Adjusted.x = MathfEx.SquareSigned(mStick1Adjusted.x);
        }

        mStick1Raw.y = mCur.DotYZ(mBasisY);
        mStick1Adjusted.y = ApplyDeadZone (mStick1Raw.y, mYDeadZone);
		mStick1Adjusted.y *= mYScale;
        mStick1Adjusted.y = Mathf.Clamp(mStick1Adjusted.y, -1f, 1f);
        if (mSquareY)
        {
            mStick1Adjusted.y = MathfEx.SquareSigned(mStick1Adjusted.y);
        }

        inputMultiplexer.SetAileron(mStick1Adjusted.x);
        inputMultiplexer.SetElevator(-mStick1Adjusted.y);
    }

    public void Recalibrate()
    {
        // Takes the current acceleration direction as neutral; both bases start from it and are
        // turned a quarter turn, DEG90 in radians, about X and Y.
        mBasisY = Input.acceleration.normalized;
        mBasisZ = Input.acceleration.normalized;
        mBasisY.RotateX(DEG90);
        mBasisZ.RotateY(DEG90);

        for (int i = 0; i < mSamples.Length; i++)
        {
            mSamples[i] = Vector3.zero;
        }
    }

    private float ApplyDeadZone(float input, float zone)
    {
        if (zone == 1.0f)
        {
            return 0.0f;
        }

        // Rescales so output rises from 0 at the zone edge to 1 at full input, e.g. zone 0.1 and
        // input 0.55 give 0.5; zone 1 returns 0 before this division could be by zero.
        float scale = 1.0f / (1.0f - zone);
        if  (input > zone)  
        {
            return (input - zone) * scale;
        }
        else if (input < -zone)
        {
            return -(-input - zone) * scale;
        }

        return 0.0f;
    }

    public Vector2 GetRawStick()
    {
        return mStick1Raw;
    }

    public Vector2 GetStick()
    {
        return mStick1Adjusted;
    }

    public void SetSensitivity(float x, float y)
    {
        mXSens = x;
        mXScale = mXSensRange.Val(mXSens);
        mYSens = y;
        mYScale = mYSensRange.Val(mYSens);
    }

    public void SetDeadZone(float x, float y)
    {
        mXDeadZone = x;
        mYDeadZone = y;
    }
}
