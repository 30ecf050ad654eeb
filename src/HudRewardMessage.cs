/*
 * Shows a reward banner with a sound for mDuration seconds, then hides it. The object deactivates
 * itself in Awake unless Trigger has already run. Trigger either activates the object, which plays
 * the sound through OnEnable, or replays the sound if the banner is already showing. HandleGotStar
 * builds the text from a star message.
 */
using DG.Tweening;
using eV.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using eV.Base;
using com.ootii.Messages;

public class HudRewardMessage : MonoBehaviour
{
    public TextMeshProUGUI mTmpMessage;
    public AudioClip mSound;

    public float mDuration = 1f;

    private bool mDontDisable;

    private void Awake()
    {
        if (!mDontDisable)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        EvUiAudioManager.Instance.PlayClip(mSound, 1);
    }

    public void Trigger()
    {
        mDontDisable = true;
        // Cancelling the pending Hide makes repeated triggers keep the banner up until mDuration
        // after the latest one.
        CancelInvoke(nameof(Hide));
        if (gameObject.activeSelf)
        {
            EvUiAudioManager.Instance.PlayClip(mSound, 1);
        }
        else
        {
            gameObject.SetActive(true);
        }
        Invoke(nameof(Hide), mDuration);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Trigger(string message)
    {
        mTmpMessage.text = message;
        Trigger();
    }

    public void HandleGotStar(IMessage msg)
    {
        MsgGotStar msgGotStar = (MsgGotStar) msg.Data;
        Trigger("Got Star " + msgGotStar.mId + "!");
    }
}
