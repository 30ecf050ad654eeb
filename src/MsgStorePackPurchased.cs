/*
 * Signals a store pack purchase on the STORE_PACK_PURCHASED message, with no payload attached.
 */
using com.ootii.Messages;
using UnityEngine;
using GameSparks.Api.Messages;

public class MsgStorePackPurchased {
    public MsgStorePackPurchased() {}

    static string gMsg = "STORE_PACK_PURCHASED";

    public static void Add(MessageHandler handler) {
        MessageDispatcher.AddListener(gMsg,handler);
    }

    public static void Remove(MessageHandler handler) {
        MessageDispatcher.RemoveListener(gMsg,handler);
    }

    /// <summary>
    /// Uses SendMessage rather than SendMessageData, so listeners receive no instance of this
    /// class.
    /// </summary>
    public static void Send() {
        MessageDispatcher.SendMessage(gMsg);
    }
}
