/*
 * Drives an on-screen clock that runs either as a countdown or as a stopwatch, advanced by game
 * time in Update while running and not expired. SetClock is the one place that stores the time and
 * redraws the text. It formats the time as minutes:seconds or as seconds alone, tints the text
 * once a countdown falls within mTimeToWarn, and shows mXZPosText instead when the XZ display is
 * on. A countdown that passes zero clamps to 0, sends MsgTimerExpired once and stops ticking until
 * it is restarted.
 */
using UnityEngine;
using eV.Audio;
using TMPro;
using System.Text;

public class HudClock : MonoBehaviour
{
    public TextMeshProUGUI mClock;
    public GameObject mHourGlass;

    [Header("Countdown Clock Color - Below Threshold")]
    public float mTimeToWarn = 0.0f;
    public Color mMinColor;

    public bool mSecondsOnly = false;

    [Header("Countdown Clock Sounds")]
    public bool mUseSounds = false;
    public AudioClip mSndWarning;
    public AudioClip mSndExpired;

    private int mLastSecond;

    private float mInitClock;
    private float mClockSec;
    private bool mCountdown;
    private bool mRunning;
    private bool mExpired;

    private bool mXZDisplay;
    private string mXZPosText;

    Color mOriginalColor;

    StringBuilder mStrTime = new StringBuilder( 32 );

    void Awake()
    {
        mCountdown = true;
        mRunning = false;
        mExpired = false;

        mXZDisplay = false;
        mXZPosText = "x: xx, y: yy";
        mOriginalColor = Color.white;
    }

    public void SetXZDisplay( bool flag )
    {
        mXZDisplay = flag;
    }

    void Update()
    {
        if (mRunning && !mExpired)
        {
            if (mCountdown)
                mClockSec -= EvTime.deltaGameTime;
            else
                mClockSec += EvTime.deltaGameTime;

            if (mClockSec < 0.0f)
            {
                mClockSec = 0.0f;
                mExpired = true;
                MsgTimerExpired.Send();
            }

            CheckForCountdownSounds();

            // SetClock overwrites mInitClock, so the starting value is saved and restored around
            // the call. This keeps Reset returning to the time the clock was started with rather
            // than the latest tick.
            float initClock = mInitClock;
            SetClock(mClockSec);
            mInitClock = initClock;
        }
    }

    void CheckForCountdownSounds()
    {
        if ( !mUseSounds )
            return;

        if ( mClockSec > mTimeToWarn )
            return;

        if ( !mCountdown )
            return;

        // Plays one clip each time the rounded-up second changes, for example from 3 to 2. The
        // warning clip plays while time remains and the expired clip plays at zero.
        if (mLastSecond != Mathf.Ceil(mClockSec))
        {
            mLastSecond = (int)Mathf.Ceil(mClockSec);

            if (mClockSec > 0 )
                EvUiAudioManager.Instance.PlayClip(mSndWarning, 0.5f);
            else
                EvUiAudioManager.Instance.PlayClip(mSndExpired, 0.5f);
        }
    }

    public void StartStopwatch()
    {
        StartStopwatch(0.0f);
    }
	
	public void StartStopwatch( float time )
	{
		mCountdown = false;
		mRunning = true;
        mExpired = false;
        mClock.color = mOriginalColor;
        mHourGlass.SetActive(false);

        SetClock( 0.0f );
        return;
	}
	
	/// <summary>
	/// Always turns sounds on and sets a 3 second warning window, replacing any inspector values.
	/// SetTimeToWarn runs before SetClock so that SetClock's colour check uses the new window.
	/// </summary>
	public void StartCountdown( float time )
	{
		mCountdown = true;
		mRunning = true;
        mExpired = false;
        mUseSounds = true;
        mHourGlass.SetActive(true);

        SetTimeToWarn(3.0f);
		SetClock( time );
	}
	
	public void AddTime( float time )
	{
		float sum = time + mClockSec;
		SetClock( sum );
	}
	
	public void SetClock( float time )
	{
		mInitClock = time;
		mClockSec = time;

        CheckForCountdownSounds();

		if( mXZDisplay )
		{
			mClock.text = mXZPosText;
		}
		else
		{
            if ( mCountdown & mTimeToWarn > 0.0f )
            {
                if ( time <= mTimeToWarn )
                    mClock.color = mMinColor;
                else
                    mClock.color = mOriginalColor;
            }

            mStrTime.Length = 0;
            if ( mSecondsOnly )
            {
                // Seconds-only mode rounds up within the minute: 59.2 shows 60, and 61.5 shows 2.
                mStrTime.Append( Mathf.Ceil( time % 60.0f ).ToString() );
            }
            else
            {
                // Both parts round down, so 125.7 gives 2 minutes and 5 seconds, shown as "2:05".
                int mins = (int)( Mathf.Floor( time / 60.0f ) );
                int secs = (int)( Mathf.Floor( time % 60.0f ) );

                mStrTime.Append( mins );

                if ( secs < 10 )
                    mStrTime.Append( ":0" );
                else
                    mStrTime.Append( ":" );

                mStrTime.Append( secs );
            }

			mClock.text = mStrTime.ToString();
		}
	}

	/// <summary>
	/// Restores mInitClock without redrawing the text or changing whether the clock is running.
	/// </summary>
	public void Reset()
	{
		mClockSec = mInitClock;
	}
	
	/// <summary>
	/// Truncates toward zero, so 4.8 seconds returns 4.
	/// </summary>
	public int Stop()
	{
		int time = (int)mClockSec;
		mRunning = false;
		return time;
	}
	
	public void Pause()
	{
		mRunning = false;
	}
	public int PauseGetTime()
	{
		int time = (int)mClockSec;
		mRunning = false;
		return time;
	}

	public void Resume()
	{
		mRunning = true;
	}

	public void Show()
	{
		mClock.enabled = true;

		if( mHourGlass != null )
			mHourGlass.SetActive( mCountdown );
	}

	public void Hide()
	{
		mClock.enabled = false;

		if( mHourGlass != null )
			mHourGlass.SetActive( false );
	}

	public float GetTime()
	{
		return mClockSec;
	}

	public void SetXZPosText( string text )
	{
		mXZPosText = text;
	}

    public void SetSecondsOnly( bool flag )
    {
        mSecondsOnly = flag;
    }

    public void SetCountdown( bool flag )
    {
        mCountdown = flag;
    }

    public void SetTimeToWarn( float t )
    {
        mTimeToWarn = t;
    }
};
