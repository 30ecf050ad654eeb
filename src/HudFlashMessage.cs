/*
 * Flashes a message panel with a sound for mDuration seconds. Each Trigger deactivates and
 * reactivates the object so OnEnable plays the clip again. It also cancels any pending Hide, so
 * the timer counts from the latest call.
 */
using UnityEngine;
using eV.Audio;
using TMPro;

public class HudFlashMessage : MonoBehaviour
{
    public TextMeshProUGUI[] mTmpMessage;
	public float mDuration = 1.0f;
    public AudioClip mSound;

    private bool mDontDisable;

    /// <summary>
    /// If Trigger is called before the object has woken, it sets mDontDisable first. The activation
    /// that Trigger causes then runs Awake without hiding the panel again.
    /// </summary>
    void Awake()
    {
        if (!mDontDisable)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        EvUiAudioManager.Instance.PlayClip(mSound);
    }

    public void Trigger( )
    {
        mDontDisable = true;

        gameObject.SetActive(false);
        gameObject.SetActive(true);
        CancelInvoke(nameof(Hide));
        Invoke(nameof(Hide), mDuration);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Trigger( string message )
    {
        foreach( TextMeshProUGUI msg in mTmpMessage )
        {
            msg.text = message;
        }

        Trigger();
    }

    public void HandleGotStar( com.ootii.Messages.IMessage msg )
    {
        MsgGotStar data = (MsgGotStar)msg.Data;
        Trigger("Got Star " + data.mId + "!");
    }
}
