/*
 * Raises PLYR_CAM_RELEASE with an instance that has no fields as its data. Add subscribes a
 * handler to that message name.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgCameraRelease
{
    private static string gMsg = "PLYR_CAM_RELEASE";
    public static void Send()
    {
        MsgCameraRelease msg = new MsgCameraRelease
        {
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

}
