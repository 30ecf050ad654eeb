/*
 * Links dispatcher messages to UnityEvents wired up in the inspector. Awake registers a handler
 * under the chosen name, the handler invokes mEvent each time that message is sent, and OnDestroy
 * removes the same registration.
 */
using UnityEngine;
using UnityEngine.Events;
using com.ootii.Messages;
using Sirenix.OdinInspector;

public class GameMessageEvent : MonoBehaviour
{
    /// <summary>
    /// These are the dropdown choices for mMessage. The empty first entry means no subscription,
    /// because Awake and OnDestroy both skip an empty name.
    /// </summary>
    private static string[] gMessages = new string[] 
    {
        "",
        "BOMB_DESTROYED",
        "BOMB_RELEASED",
        "GOT_STAR",
        "PLYR_HIT_CKPT",
        "PLYR_HIT_CKPT_ROT",
        "PLYR_ENTR_ZONE",
        "PLYR_EXIT_ZONE",
        "PLYR_STOP_ZONE",
        "TRGT_HIT",
        "TRGT_DEST",
        "TIMR_EXPR",
        "PLYR_IN_STALL"
    };

    [ValueDropdown("gMessages")] public string mMessage;
    public UnityEvent mEvent;

    #region MonoBehaviour Functions

    private void Awake()
    {
        if (mMessage.Length > 0)
        {
            MessageDispatcher.AddListener(mMessage, _MessageHandler);
        }
    }

    private void OnDestroy()
    {
        if (mMessage.Length > 0)
        {
            // This removal uses mMessage again, so if mMessage changes after Awake, the listener
            // under the old name stays registered.
            MessageDispatcher.RemoveListener(mMessage, _MessageHandler);
        }
    }

    #endregion

    #region Private Functions

    private void _MessageHandler(IMessage msg)
    {
        if(mEvent != null)
        {
            mEvent.Invoke();
        }
    }

    #endregion
}
