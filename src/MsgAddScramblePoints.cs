/*
 * Carries a point count on the SCRAMBLE_POINTS message. Send packs the points into a new instance
 * that goes out as message data, while Add and Remove manage the listeners for that name.
 */
using UnityEngine;
using com.ootii.Messages;


public class MsgAddScramblePoints
{
    private static string gMsg = "SCRAMBLE_POINTS";

    public int mPoints;

    public static void Add(MessageHandler handler)
    {
        MessageDispatcher.AddListener(gMsg, handler);
    }

    public static void Remove(MessageHandler handler)
    {
        MessageDispatcher.RemoveListener(gMsg, handler);
    }

    public static void Send(int points)
    {
        MsgAddScramblePoints msg = new MsgAddScramblePoints
        {
            mPoints = points
        };

        MessageDispatcher.SendMessageData(gMsg, msg);
    }
}
