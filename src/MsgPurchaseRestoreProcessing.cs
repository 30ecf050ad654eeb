using com.ootii.Messages;

public class MsgPurchaseRestoreProcessing
{
    private static string gMsg = "PURCHASE_RESTORE_PROCESSING";

    public bool mResult;

    /// <summary>
    /// The result tells whether the restore could be started; restored purchases arrive later as
    /// MsgPurchaseResult.
    /// </summary>
    public static void Send(bool result)
    {
        MsgPurchaseRestoreProcessing msg = new MsgPurchaseRestoreProcessing
        {
            mResult = result
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
