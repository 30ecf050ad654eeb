// Replacement for the com.ootii.Messages dispatcher (a third-party Unity package that can't be
// had here): listeners by message type, immediate and delayed messages (delay in game time,
// delivered by the frame loop).
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        object Recipient { get; set; }
        float Delay { get; set; }
        object Data { get; set; }
        bool IsSent { get; set; }
        bool IsHandled { get; set; }
    }

    public class Message : IMessage
    {
        public string Type { get; set; }
        public object Sender { get; set; }
        public object Recipient { get; set; }
        public float Delay { get; set; }
        public object Data { get; set; }
        public bool IsSent { get; set; }
        public bool IsHandled { get; set; }
    }

    public delegate void MessageHandler(IMessage rMessage);

    public static class MessageDispatcher
    {
        static readonly Dictionary<string, List<MessageHandler>> gHandlers = new Dictionary<string, List<MessageHandler>>();
        static readonly List<(IMessage msg, float at)> gDelayed = new List<(IMessage, float)>();

        static MessageDispatcher()
        {
            EngineHost.UpdateHook += DeliverDelayed;
            EngineHost.ResetHook += () => { gHandlers.Clear(); gDelayed.Clear(); };
        }

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            if (!gHandlers.TryGetValue(rMessageType, out List<MessageHandler> list)) gHandlers[rMessageType] = list = new List<MessageHandler>();
            if (!list.Contains(rHandler)) list.Add(rHandler);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            if (gHandlers.TryGetValue(rMessageType, out List<MessageHandler> list)) list.Remove(rHandler);
        }

        public static void SendMessage(string rType, float rDelay = 0f) => SendMessageData(rType, null, rDelay);

        public static void SendMessageData(string rType, object rData, float rDelay = 0f) =>
            SendMessage(new Message { Type = rType, Data = rData, Delay = rDelay });

        public static void SendMessage(IMessage rMessage)
        {
            if (rMessage.Delay > 0f) { gDelayed.Add((rMessage, Time.time + rMessage.Delay)); return; }
            Deliver(rMessage);
        }

        static void Deliver(IMessage msg)
        {
            msg.IsSent = true;
            if (!gHandlers.TryGetValue(msg.Type, out List<MessageHandler> list)) return;
            foreach (MessageHandler h in list.ToArray())
            {
                h(msg);
                msg.IsHandled = true;
            }
        }

        static void DeliverDelayed()
        {
            foreach (var d in gDelayed.ToArray())
            {
                if (Time.time < d.at - 1e-5f) continue;
                gDelayed.Remove(d);
                Deliver(d.msg);
            }
        }
    }
}
