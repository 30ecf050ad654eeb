/*
 * Wraps the PLAYER_BUY_MISSION message: handlers subscribe and unsubscribe through Add and Remove,
 * and Send dispatches a new instance carrying the chosen mission item.
 */
using com.ootii.Messages;
using GameSparks.Api.Messages;

public class MsgBuyMission {
    public UiMissionItem mMissionItem;

    public MsgBuyMission() {}

    /// <summary>
    /// Add, Remove and Send share this key, so they always refer to the same message.
    /// </summary>
    static string gMsg = "PLAYER_BUY_MISSION";

    public static void Add(MessageHandler handler) {
        MessageDispatcher.AddListener(gMsg,handler);
    }

    public static void Remove(MessageHandler handler) {
        MessageDispatcher.RemoveListener(gMsg,handler);
    }

    public static void Send(UiMissionItem item) {
        MsgBuyMission m = new MsgBuyMission();
        m.mMissionItem = item;
        MessageDispatcher.SendMessageData(gMsg, m);
    }
}
