// Stand-in for the GameSparks SDK (the game's backend server SDK, which can't be had): the core
// types that the game's generated requests and responses build on (GSObject, GSData,
// GSRequestData, GSEnumerable<>, GSTypedRequest<,>, GSTypedResponse) and the static GS entry point.
// There is no network: a request is answered in-process by GSServer (GSServer.cs) when it is
// sent, and its callback runs on the next GS.Pump(), which the host calls once a frame, as the
// SDK delivered responses on a later frame of Unity's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameSparks.Core
{
    /// <summary>
    /// A JSON object: string keys to string, long, double, bool, GSData, List&lt;object&gt; or null.
    /// </summary>
    public class GSObject
    {
        internal readonly Dictionary<string, object> BaseData = new Dictionary<string, object>();

        internal GSObject()
        {
        }

        /// <summary>The object as JSON text.</summary>
        public string JSON
        {
            get { return GSJson.Write(this); }
        }

        public override string ToString()
        {
            return JSON;
        }
    }

    /// <summary>
    /// A JSON object with typed reads. Every object in a response is a GSData.
    /// </summary>
    public class GSData : GSObject
    {
        internal GSData()
        {
        }

        /// <summary>The number under key, or null when it is absent or not a number.</summary>
        public long? GetNumber(string key)
        {
            object value;
            if (!BaseData.TryGetValue(key, out value) || value == null || value is string || value is bool)
            {
                return null;
            }
            if (value is IConvertible)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <summary>The objects of the list under key, or null when there is no list there.</summary>
        public List<GSData> GetObjectList(string key)
        {
            object value;
            if (!BaseData.TryGetValue(key, out value))
            {
                return null;
            }
            IList list = value as IList;
            if (list == null)
            {
                return null;
            }
            List<GSData> ret = new List<GSData>();
            foreach (object item in list)
            {
                GSData data = item as GSData;
                if (data != null)
                {
                    ret.Add(data);
                }
            }
            return ret;
        }

        internal string GetString(string key)
        {
            object value;
            if (!BaseData.TryGetValue(key, out value) || value == null)
            {
                return null;
            }
            return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal bool GetBoolean(string key)
        {
            object value;
            return BaseData.TryGetValue(key, out value) && value is bool && (bool)value;
        }

        internal GSData GetGSData(string key)
        {
            object value;
            BaseData.TryGetValue(key, out value);
            return value as GSData;
        }

        internal List<string> GetStringList(string key)
        {
            object value;
            BaseData.TryGetValue(key, out value);
            IList list = value as IList;
            if (list == null)
            {
                return null;
            }
            List<string> ret = new List<string>();
            foreach (object item in list)
            {
                if (item is string)
                {
                    ret.Add((string)item);
                }
            }
            return ret;
        }

        internal bool Has(string key)
        {
            return BaseData.ContainsKey(key);
        }

        internal GSData Set(string key, object value)
        {
            BaseData[key] = value;
            return this;
        }
    }

    /// <summary>
    /// The attributes of a request (and the data of an AnalyticsRequest). Each Add returns this.
    /// </summary>
    public class GSRequestData : GSData
    {
        public GSRequestData()
        {
        }

        public GSRequestData AddString(string name, string value)
        {
            BaseData[name] = value;
            return this;
        }

        /// <summary>Whole numbers (int, uint, long) land here and stay whole in the JSON.</summary>
        public GSRequestData AddNumber(string name, long value)
        {
            BaseData[name] = value;
            return this;
        }

        public GSRequestData AddNumber(string name, double value)
        {
            BaseData[name] = value;
            return this;
        }

        public GSRequestData AddBoolean(string name, bool value)
        {
            BaseData[name] = value;
            return this;
        }

        public GSRequestData AddStringList(string name, List<string> value)
        {
            BaseData[name] = value == null ? null : new List<object>(value);
            return this;
        }
    }

    /// <summary>
    /// Wraps each object of a response list as T while it is enumerated. A missing list is empty.
    /// </summary>
    public class GSEnumerable<T> : IEnumerable<T>
    {
        private readonly List<GSData> mData;
        private readonly Func<GSData, T> mWrapper;

        public GSEnumerable(List<GSData> data, Func<GSData, T> wrapper)
        {
            mData = data;
            mWrapper = wrapper;
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (mData == null)
            {
                yield break;
            }
            foreach (GSData data in mData)
            {
                yield return mWrapper(data);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Base of every response: the reply's JSON, and whether the server reported an error.
    /// </summary>
    public class GSTypedResponse
    {
        /// <summary>The reply; null when the reply was not a GSData.</summary>
        protected GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data;
        }

        /// <summary>True when the reply is missing or carries an "error" object.</summary>
        public bool HasErrors
        {
            get
            {
                object error;
                return response == null || (response.BaseData.TryGetValue("error", out error) && error != null);
            }
        }

        /// <summary>The reply as JSON text ("null" when there is none).</summary>
        public string JSONString
        {
            get { return response == null ? "null" : response.JSON; }
        }

        /// <summary>The reply's fields; nested objects are GSData.</summary>
        public IDictionary<string, object> JSONData
        {
            get { return response == null ? new Dictionary<string, object>() : response.BaseData; }
        }
    }

    /// <summary>
    /// Base of every request. The constructor names the request type; the attributes go into
    /// request. Send answers it in-process at once and calls back on the next GS.Pump().
    /// </summary>
    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSRequestData request;

        protected GSTypedRequest(string requestType)
        {
            request = new GSRequestData();
            request.AddString("@class", "." + requestType);
        }

        /// <summary>The attributes that Send sends (the Dictionary itself, so changes are sent).</summary>
        public IDictionary<string, object> JSONData
        {
            get { return request.BaseData; }
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        /// <summary>
        /// The server answers now, in the order requests are sent; callback gets the response on
        /// the next GS.Pump(), never inside Send.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            string reply = GS.Answer(request.JSON);
            GS.Enqueue(delegate
            {
                TResponse response = (TResponse)BuildResponse(GSJson.Parse(reply) as GSData);
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }

    /// <summary>
    /// The SDK's entry point. Available turns true on the first Pump() (the connection coming up),
    /// and false again on a Pump() while Offline is set; GameSparksAvailable hears each change.
    /// DataFolder, DeviceId, Offline and Pump are the host's and tests' settings.
    /// </summary>
    public static class GS
    {
        private static readonly List<Action> gQueue = new List<Action>();
        private static string gDataFolder;
        private static GSServer gServer;
        private static bool gPumping;

        public static bool Available { get; private set; }

        public static Action<bool> GameSparksAvailable;

        /// <summary>
        /// The server's folder: database files, downloadables, customer service grants, and the
        /// server's saved state (GameSparksStore.json). Null: nothing to serve, state in memory
        /// only. Setting it starts the server afresh from that folder (no one signed in).
        /// </summary>
        public static string DataFolder
        {
            get { return gDataFolder; }
            set
            {
                gDataFolder = value;
                gServer = null;
            }
        }

        /// <summary>The id DeviceAuthenticationRequest sends; the machine's name unless set.</summary>
        public static string DeviceId { get; set; } = Environment.MachineName;

        /// <summary>When set, the next Pump() takes the connection down and requests fail.</summary>
        public static bool Offline { get; set; }

        /// <summary>
        /// Call once a frame: brings the connection up or down as Offline says, then calls back the
        /// responses of the requests sent before this call. An exception in a callback is written to
        /// standard output and the rest still run, as Unity logs it and goes on.
        /// </summary>
        public static void Pump()
        {
            if (gPumping)
            {
                return;
            }
            gPumping = true;
            try
            {
                if (Available == Offline)
                {
                    Available = !Offline;
                    Run(delegate
                    {
                        if (GameSparksAvailable != null)
                        {
                            GameSparksAvailable(Available);
                        }
                    });
                }

                List<Action> due = new List<Action>(gQueue);
                gQueue.Clear();
                foreach (Action action in due)
                {
                    Run(action);
                }
            }
            finally
            {
                gPumping = false;
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("GameSparks: exception in a callback: " + e);
            }
        }

        internal static void Enqueue(Action action)
        {
            gQueue.Add(action);
        }

        internal static string Answer(string requestJson)
        {
            if (!Available || Offline)
            {
                GSData reply = new GSData();
                reply.Set("error", new GSData().Set("connection", "UNAVAILABLE"));
                return reply.JSON;
            }
            if (gServer == null)
            {
                gServer = new GSServer(gDataFolder);
            }
            return gServer.Handle(requestJson);
        }
    }

    /// <summary>JSON text to and from the GSData tree, through LitJson.</summary>
    internal static class GSJson
    {
        /// <summary>An object becomes GSData, an array List&lt;object&gt;. Throws on bad JSON.</summary>
        internal static object Parse(string text)
        {
            return FromJsonData(JsonMapper.ToObject(text));
        }

        private static object FromJsonData(JsonData json)
        {
            if (json == null)
            {
                return null;
            }
            if (json.IsObject)
            {
                GSData data = new GSData();
                foreach (string key in json.Keys)
                {
                    data.BaseData[key] = FromJsonData(json[key]);
                }
                return data;
            }
            if (json.IsArray)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < json.Count; i++)
                {
                    list.Add(FromJsonData(json[i]));
                }
                return list;
            }
            if (json.IsString) return (string)json;
            if (json.IsInt) return (long)(int)json;
            if (json.IsLong) return (long)json;
            if (json.IsDouble) return (double)json;
            if (json.IsBoolean) return (bool)json;
            return null;
        }

        internal static string Write(object value)
        {
            JsonWriter writer = new JsonWriter();
            WriteValue(writer, value);
            return writer.ToString();
        }

        private static void WriteValue(JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write((string)null);
            }
            else if (value is string)
            {
                writer.Write((string)value);
            }
            else if (value is bool)
            {
                writer.Write((bool)value);
            }
            else if (value is long || value is int || value is uint || value is short || value is ushort || value is byte || value is sbyte)
            {
                writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is ulong)
            {
                writer.Write((ulong)value);
            }
            else if (value is double || value is float || value is decimal)
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    writer.Write((string)null);
                }
                else
                {
                    writer.Write(d);
                }
            }
            else if (value is GSObject)
            {
                WriteObject(writer, ((GSObject)value).BaseData);
            }
            else if (value is IDictionary<string, object>)
            {
                WriteObject(writer, (IDictionary<string, object>)value);
            }
            else if (value is IEnumerable)
            {
                writer.WriteArrayStart();
                foreach (object item in (IEnumerable)value)
                {
                    WriteValue(writer, item);
                }
                writer.WriteArrayEnd();
            }
            else
            {
                writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static void WriteObject(JsonWriter writer, IDictionary<string, object> data)
        {
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, object> pair in data)
            {
                writer.WritePropertyName(pair.Key);
                WriteValue(writer, pair.Value);
            }
            writer.WriteObjectEnd();
        }
    }
}
