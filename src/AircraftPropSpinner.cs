using UnityEngine;

/// <summary>
/// Spins the propeller with throttle and swaps in motion-blur textures at higher throttle. Needs an
/// AircraftState on the same object.
/// </summary>
public class AircraftPropSpinner : MonoBehaviour
{
    [SerializeField]
	Transform 	mPropellerModel;
    [SerializeField]
	Transform 	mPropellerBlur;
    [SerializeField]
	Texture2D[] mPropellerBlurTextures;
	public float mMinSpinRate = 50.0f;
    [SerializeField, Range(0,1)]
    float m_ThrottleBlurStart = 0.25f;
    [SerializeField, Range(0,1)]
    float m_ThrottleBlurEnd = 0.5f;
	AircraftState		mInputState;
    [SerializeField]
    float mMaxRpm = 2000;

	int mNewBlurState;
    const float cRpm2Dps = 60.0f;
	int mPropBlurState = -1;
	
    Renderer mPropRenderer;
    Renderer mBlurRenderer;

	float mIdleSetting;
	float mMinSpinRateTarget;
	float mMinSpinRateVel;

    void Awake () {
		mInputState = GetComponent<AircraftState>();

		mPropRenderer = mPropellerModel.GetComponent<Renderer>();
		if ( mPropellerBlur ) 
		{
			mBlurRenderer = mPropellerBlur.GetComponent<Renderer>();
			mPropellerBlur.parent = mPropellerModel;	// Use normal model to detect blur visibility
		}
	}

	public void SetTargetMinSpinRate( float target )
	{
		mMinSpinRateTarget = target;
	}

	/// <summary>
	/// Sets both the target and the current value, so there is no easing. SetTargetMinSpinRate
	/// instead eases over about a second through the SmoothDamp in Update.
	/// </summary>
	public void SetMinSpinRate( float target )
	{
		mMinSpinRateTarget = target;
		mMinSpinRate = target;	// hard set
	}

	public float GetMinSpinRate()
	{
		return mMinSpinRate;
	}

    /// <summary>
    /// The minimum spin rate is eased first, so the rpm floor below already uses this frame's
    /// value.
    /// </summary>
    void Update()
    {
		//
		// Update the spin rate based on throttle setting
		//
		mMinSpinRate = Mathf.SmoothDamp( mMinSpinRate, mMinSpinRateTarget, ref mMinSpinRateVel, 1.0f ); 
		
		// Make spinner rate proportional to throttle setting
		//
		float rpm = mMaxRpm * mInputState.throttle; 
		
		// The floor keeps the propeller turning at idle throttle.
		if ( rpm < mMinSpinRate )
		{
			rpm = mMinSpinRate;
		}
		
        mPropellerModel.Rotate( 0, 0, rpm * EvTime.deltaGameTime * cRpm2Dps);

		// Without a blur object, only the rotation is done.
		if ( mPropellerBlur == null )
		{
			return;
		}

		if ( mInputState.throttle > m_ThrottleBlurStart ) {
            // The throttle at the blur start represents zero in our new blur state.  The blur end end throttle will be max
            // blur inputVal is normalised input between zero and 1 within the range defined by the start/end at which
            // motion-blurred textures are used.

            float inputVal = Mathf.InverseLerp( m_ThrottleBlurStart, m_ThrottleBlurEnd, mInputState.throttle );
            // Example: with start 0.25, end 0.5 and four textures, throttle 0.375 gives 0.5, and
            // floor(0.5 * 3) gives index 1. InverseLerp stays within 0..1, so the index never goes
            // past Length - 1.
            mNewBlurState = Mathf.FloorToInt( inputVal * (mPropellerBlurTextures.Length-1));
        }
        else
        {
            mNewBlurState = 0;
        }

        // Renderers and the texture change only when the index changes. The index starts at -1, so
        // the first Update always applies a state.
        if ( mNewBlurState != mPropBlurState )
        {
            mPropBlurState = mNewBlurState;
            
            // Index 0 shows only the solid model, 1 shows both, and anything higher shows only the
            // blur.
            switch ( mPropBlurState )
            {
                // No spin - use default
                case 0:
                    mPropRenderer.enabled = true;
					mBlurRenderer.enabled = false;
                    break;

                // Start showing blur, brief instance
                case 1:
                    mPropRenderer.enabled = true;
					mBlurRenderer.enabled = true;
                    mBlurRenderer.material.mainTexture = mPropellerBlurTextures[mPropBlurState];
                    break;
                
                // Max blur
                default:
                    mPropRenderer.enabled = false;
					mBlurRenderer.enabled = true;
                    mBlurRenderer.material.mainTexture = mPropellerBlurTextures[mPropBlurState];
                    break;
            }
        }
    }
}
