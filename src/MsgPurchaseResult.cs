/*
 * Reports the outcome of a purchase through the ootii MessageDispatcher under PURCHASE_RESULT:
 * Send packs result, product id and reason into one message object, which handlers added with Add
 * receive as data.
 */
using com.ootii.Messages;

public class MsgPurchaseResult
{
    private static string gMsg = "PURCHASE_RESULT";

    public bool mResult;
    public string mProductId;
    public string mReason;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    /// <summary>
    /// The reason is empty on success.
    /// </summary>
    public static void Send(bool result, string productId, string reason)
    {
        MsgPurchaseResult msg = new MsgPurchaseResult
        {
            mResult = result,
            mProductId = productId,
            mReason = reason
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
