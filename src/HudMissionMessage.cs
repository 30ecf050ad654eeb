/*
 * Update retriggers the message whenever its timer drops below zero. Each Trigger resets the timer
 * to mRefreshTime, restarts the teletype and invokes mOnTrigger.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using eV.Audio;

/// <summary>
/// Shows a mission message with a teletype effect, retriggering it after the refresh time
/// and sizing the background to fit the text.
/// </summary>
public class HudMissionMessage : MonoBehaviour
{
    public TextMeshProUGUI mTmpMessage;
    public float mRefreshTime;
    public TMPTeleType mTeleType;
    public AudioClip mSound;
    public UnityEvent mOnTrigger;

    public RectTransform mBackground;

    float mTimer;

    void Update()
    {
        // Update runs only while the object is active, so the refresh cycle stops when the message
        // is hidden.
        mTimer -= EvTime.deltaGameTime;

        if ( mTimer < 0.0f )
        {
            Trigger();
        }
    }

    public void Trigger()
    {
        gameObject.SetActive( true );

        mTimer = mRefreshTime;

        mTeleType.Restart();

        if ( mOnTrigger != null )
            mOnTrigger.Invoke();
    }

    public void Trigger( string message )
    {
        gameObject.SetActive( true );

        mTmpMessage.text = message;

        // An empty message hides the panel instead of triggering it, but the background is still
        // resized below.
        if ( mTmpMessage.text.Length > 0 )
        {
            Trigger();
        }
        else
        {
            gameObject.SetActive( false );
        }

        Vector2 area = mTmpMessage.GetPreferredValues( message, 10000, 10000 );
        Vector2 newsize = mBackground.sizeDelta;
        // The width is the larger of 400 and 220 plus half the preferred text width. Text 600 wide
        // gives 520; text 200 wide gives 320, so 400 is used.
        newsize.x = Mathf.Max( 400.0f, 100.0f + ( area.x / 2.0f ) + 120.0f );
        mBackground.sizeDelta = newsize;

        mTmpMessage.text = message;
    }

    public void SetActive( bool flag )
    {
        gameObject.SetActive( flag );
    }
}
