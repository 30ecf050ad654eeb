/*
 * Sends PLYR_NEW_CONTEXT carrying a target object, a position and a life value as data. The life
 * value defaults to 0 when the caller leaves it out. Add subscribes handlers to the message.
 */
using UnityEngine;
using com.ootii.Messages;

public class MsgNewContext
{
    private static string gMsg = "PLYR_NEW_CONTEXT";

    public GameObject mTargetObj;
    public Vector3 mPos;
    public float mLife;

    public static void Send(GameObject targetObj, Vector3 pos, float life = 0)
    {
        MsgNewContext _newMsg = new MsgNewContext
        {
            mTargetObj = targetObj,
            mPos = pos,
            mLife = life
        };
        MessageDispatcher.SendMessageData(gMsg, _newMsg);
    }

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }
}
