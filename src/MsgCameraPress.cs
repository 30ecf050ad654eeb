/*
 * Raises PLYR_CAM_PRESS with an instance that has no fields as its data. Add subscribes a handler
 * to that message name.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgCameraPress
{
    private static string gMsg = "PLYR_CAM_PRESS";
    public static void Send()
    {
        MsgCameraPress msg = new MsgCameraPress
        {
        };
        MessageDispatcher.SendMessageData(gMsg, msg);
    }

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

}
