/*
 * Shows an objective-complete message whenever a MsgGotStar message arrives. It listens from Awake
 * until it is destroyed, including while hidden. The panel starts hidden and only Trigger shows
 * it.
 */
using UnityEngine;
using eV.Audio;
using TMPro;
using com.ootii.Messages;

public class HudObjectiveMessage : MonoBehaviour
{
    public TextMeshProUGUI mTmpMessage;

    void Awake()
    {
        MsgGotStar.Add(HandleGotStar);

        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        MsgGotStar.Remove(HandleGotStar);
    }

    public void Trigger()
    {
        gameObject.SetActive(true);
    }

    public void Trigger(string message)
    {
        mTmpMessage.text = message;
        Trigger();
    }

    public void HandleGotStar( IMessage msg )
    {
        MsgGotStar data = (MsgGotStar)msg.Data;
        // Adds one to mId, so id 0 is shown as "Objective 1 Complete!".
        Trigger("Objective " + (data.mId+1) + " Complete!");
    }
}
