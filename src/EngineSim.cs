/*
 * Drives a propeller engine's visuals, sound and thrust from an AircraftState. Each Update first
 * derives RPM and a 0–1 RPM fraction from ignition and throttle, then an altitude factor. It then
 * spins the propeller, picks a blur texture, and sets volume and pitch from animation curves.
 * FixedUpdate turns the same fraction and factors into a thrust vector along the engine's forward
 * axis. Audio starts after a short delay on start and enable, and stops on disable and destroy.
 */
using System;
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

[Serializable]
public class EngineAudio
{
	public AudioClip mEngineIdleSnd;
	public AudioClip mEngineFullSnd;


}


public class EngineSim : MonoBehaviour
{
	public bool mRunning = false;
	public float mStartupPeriod;
	public float mShutdownPeriod;

	[Header("Performance")]
	public float mRpmIdle;
	public float mRpmMax;
	public float mRpmCur = 0.0f;
	public float mThrustMax;
	public float mMaxAlt;

	[Header("References")]
	public Rigidbody mAircraftRB;
	public AircraftState mInputState;		// recomendation, copy these values instead of refing param

	// Props
	[Header("Spinner")]
	public float mRpmDivisor;
	public Transform mPropellerModel;
	public Transform mPropellerBlur;

	// Table data for blurring RPM
	[Range( 0.0f, 1.0f )]
	public float mRpmBlurStart = 0.25f;
	[Range( 0.0f, 1.0f )]
	public float mRpmBlurStop = 0.5f;
	public bool mUseCenterOfMass = true;
	public Texture2D[] mPropellerBlurTextures;

	// Audio Data Structures
	[Header("Audio")]
	public AudioSource mSndIdle;
	public AnimationCurve mVolIdle;
	public AnimationCurve mPitchIdle;

	public AudioSource mSndRun;
	public AnimationCurve mVolRun;
	public AnimationCurve mPitchRun;

	[Range( 0, 1 )]
	public float mOffset = 0.0f;

	private Vector3 mThrustCur = Vector3.zero;
	public Vector3 ThrustCur { get { return mThrustCur; } }

	// Wheather factors
	private float mAltitudeFactor = 1.0f;
	private float mAirspeedFactor = 1.0f;

	// Audio resumption
	private AudioSource _mSndIdle;
	private AudioSource _mSndRun;

	// propeller management
	private Renderer mPropRenderer;
	private Renderer mBlurRenderer;
	private int mPropBlurState = -1;
	private int mNewBlurState;

	private float mRpmPct = 0.0f;

	private void Start()
	{
		StartSpinner();
		StartAudio();
	}

	private void Update()
	{
		UpdateRpm();
		UpdateEnvironment();

		UpdateSpinner();
		UpdateAudio();
	}

	private void OnDisable()
	{
		StopAudio();
	}

	private void OnEnable()
	{
		StartAudio();
	}

	private void OnDestroy()
	{
		StopAudio();
	}

	private void UpdateEnvironment()
	{
		// calculate the air density at altitude
		if ( transform.position.y > mMaxAlt )
		{
			// Above mMaxAlt the factor falls linearly to zero over 600 units. With mMaxAlt 3000
			// and y 3300, depth is 0.5 and the factor is 0.5; at 3600 or higher it is 0.
			float depth = ( transform.position.y - mMaxAlt ) / 600.0f;
			depth = Mathf.Clamp( depth, 0.0f, 1.0f );
			mAltitudeFactor = 1.0f - depth;
		}
		else
		{
			mAltitudeFactor = 1.0f;
		}
	}

	private void UpdateRpm()
	{
		mRunning = mInputState.ignition;

		if ( mRunning == true )
		{
			// Throttle maps linearly between idle and max RPM, e.g. idle 600, max 2400 and
			// throttle 0.5 give 1500.
			mRpmCur = mRpmIdle + ( ( mRpmMax - mRpmIdle ) * mInputState.throttle );
		}
		else
		{
			mRpmCur = 0.0f;
		}

		// This is the fraction of the idle-to-max span, 0.5 in the example above. The clamp makes
		// the stopped engine, whose value is negative here, read as 0.
		mRpmPct = ( mRpmCur - mRpmIdle ) / ( mRpmMax - mRpmIdle );
		mRpmPct = Mathf.Clamp( mRpmPct, 0.0f, 1.0f );
	}

	#region Modeling
	public void FixedUpdate()
	{
		if ( !mAircraftRB )
			return;
		// While the engine is off, ThrustCur is zero.
		if ( !mRunning )
		{
			mThrustCur = Vector3.zero;
			return;
		}

		// Only mThrustCur is set. No force is added to mAircraftRB here.
		float netThrust = mRpmPct * mAirspeedFactor * mAltitudeFactor;
		mThrustCur = transform.forward * ( mThrustMax * netThrust );
	}
    #endregion

    #region Rotation
    private void StartSpinner()
	{
		mPropRenderer = mPropellerModel.GetComponent<Renderer>();

		if ( mPropellerBlur )
		{
			mBlurRenderer = mPropellerBlur.GetComponent<Renderer>();
			mPropellerBlur.parent = mPropellerModel;
		}
	}

	private void UpdateSpinner()
	{
		// 0.0166 is close to 1/60, turning revolutions per minute into revolutions per second.
		// Times 360 below gives degrees per second, scaled by game delta time.
		float rotationSpeed = mRpmCur * 0.0166f;	// rpm -> rot/sec
		rotationSpeed /= mRpmDivisor;				// make propeller better

		// this is approximated (I think)... you get slow ass prop at lower rpm
		mPropellerModel.Rotate( 0.0f, 0.0f, rotationSpeed * 360.0f * EvTime.deltaGameTime, Space.Self );

		// OK, let's do this now
		if ( mPropellerBlur == null ) return;

		if ( mRpmCur > mRpmBlurStart )
		{
			float curRpm = mRpmCur / mRpmMax;
			float alpha = Mathf.InverseLerp( mRpmBlurStart, mRpmBlurStop, curRpm );

			// Alpha from 0 to 1 picks an index across the blur textures, e.g. 4 textures and alpha
			// 0.7 give floor(2.1) = 2.
			mNewBlurState = Mathf.FloorToInt( alpha * ( mPropellerBlurTextures.Length - 1 ) );
		}
		else
		{
			mNewBlurState = 0;
		}

		// switch to new state if it has changed
		if ( mNewBlurState != mPropBlurState )
		{
			// update the state
			mPropBlurState = mNewBlurState;

			// Index 0 shows only the solid blade, and 1 overlays a blur texture on it. Higher
			// indices hide the blade and show only blur. Because mPropBlurState starts at -1, the
			// first frame always applies a state.
			switch ( mPropBlurState )
			{
				case 0:
					mPropRenderer.enabled = true;
					mBlurRenderer.enabled = false;
					break;
				case 1:
					mPropRenderer.enabled = true;
					mBlurRenderer.enabled = true;
					mBlurRenderer.material.mainTexture = mPropellerBlurTextures[ mPropBlurState ];
					break;
				default:
					mPropRenderer.enabled = false;
					mBlurRenderer.enabled = true;
					mBlurRenderer.material.mainTexture = mPropellerBlurTextures[ mPropBlurState ];
					break;
			}
		}
	}
    #endregion

    #region Audio
    private void StartAudio()
	{
		StartCoroutine( DopplerSafety() );
	}

	private void StopAudio()
	{
		if ( mSndIdle != null )
			mSndIdle.Stop();

		if ( mSndRun != null )
			mSndRun.Stop();
	}
	
	private void UpdateAudio()
	{
		if ( mSndIdle != null )
		{
			mSndIdle.volume = mVolIdle.Evaluate( mRpmPct );
			mSndIdle.pitch = mPitchIdle.Evaluate( mRpmPct );
		}

		if ( mSndRun != null )
		{
			mSndRun.volume = mVolRun.Evaluate( mRpmPct );
			mSndRun.pitch =  mPitchRun.Evaluate( mRpmPct );
		}
	}

	public IEnumerator DopplerSafety()
	{
		// Each enable starts a new wait. Both sources then start at mOffset times their clip
		// length, e.g. 0.5 starts halfway.
		yield return new WaitForSeconds( 0.25f );

		if ( mSndIdle != null )
		{
			mSndIdle.time = mOffset * mSndIdle.clip.length;
			mSndIdle.Play();
		}

		if ( mSndRun != null )
		{
			mSndRun.time = mOffset * mSndRun.clip.length;
			mSndRun.Play();
		}
	}
	#endregion
}
