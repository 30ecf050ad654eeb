/*
 * Carries the outcome of a rating prompt on the RATE_RESPONSE message; Send wraps one RESPONSE
 * value in a new instance and dispatches it to the handlers registered through Add.
 */
using com.ootii.Messages;
using GameSparks.Api.Messages;

public class MsgRateResponse {
    /// <summary>
    /// Listeners read which of these three choices was made from mResposne.
    /// </summary>
    public enum RESPONSE {R_DECLINED, R_ACCEPTED, R_LATER}
    public RESPONSE mResposne;

    public MsgRateResponse() {}

    static string gMsg = "RATE_RESPONSE";

    public static void Add(MessageHandler handler) {
        MessageDispatcher.AddListener(gMsg,handler);
    }

    public static void Remove(MessageHandler handler) {
        MessageDispatcher.RemoveListener(gMsg,handler);
    }

    public static void Send(RESPONSE r) {
        MsgRateResponse m = new MsgRateResponse();
        m.mResposne = r;
        MessageDispatcher.SendMessageData(gMsg, m);
    }
}
