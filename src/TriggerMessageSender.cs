/*
 * Passes trigger enter and exit events on as messages that carry the other object and this one.
 * Each direction is switched on by its own flag.
 */
using UnityEngine;

public class TriggerMessageSender : MonoBehaviour
{
    public string mTag;

    public bool mTriggerEnter;
    public bool mTriggerExit;
    public int mEnterCount = -1;
    public int mExitCount = -1;

    private void OnTriggerEnter(Collider other)
    {
        if ( ! mTriggerEnter)
        {
            return;
        }
        // A null or empty tag accepts any collider. Otherwise only colliders whose tag matches
        // exactly send a message.
        if (string.IsNullOrEmpty(mTag))
        {
            MsgTriggerEnter.Send(other.gameObject, gameObject);
        }
        else if (other.tag == mTag)
        {
            MsgTriggerEnter.Send(other.gameObject, gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ( ! mTriggerExit)
        {
            return;
        }
        if (string.IsNullOrEmpty(mTag))
        {
            MsgTriggerExit.Send(other.gameObject, gameObject);
        }
        else if (other.tag == mTag)
        {
            MsgTriggerExit.Send(other.gameObject, gameObject);
        }
    }
}
