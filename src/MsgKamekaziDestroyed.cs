/*
 * Publishes and subscribes to the KAMEKAZI_DESTROYED message through the dispatcher; Send packs
 * the destroyed object into a fresh instance, and listeners read it from the message data.
 */
using com.ootii.Messages;
using UnityEngine;
using GameSparks.Api.Messages;

public class MsgKamekaziDestroyed {
    public GameObject mKamekazi;

    public MsgKamekaziDestroyed() {}

    static string gMsg = "KAMEKAZI_DESTROYED";

    public static void Add(MessageHandler handler) {
        MessageDispatcher.AddListener(gMsg,handler);
    }

    /// <summary>
    /// Pass the handler that was given to Add to stop it receiving this message.
    /// </summary>
    public static void Remove(MessageHandler handler) {
        MessageDispatcher.RemoveListener(gMsg,handler);
    }

    public static void Send(GameObject k) {
        MsgKamekaziDestroyed m = new MsgKamekaziDestroyed();
        m.mKamekazi = k;
        MessageDispatcher.SendMessageData(gMsg, m);
    }
}
