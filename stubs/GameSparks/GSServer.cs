// Stand-in for the GameSparks SDK (the game's backend server SDK, which can't be had): the
// in-process server that answers every request that GSTypedRequest.Send sends. It answers from
// what earlier requests stored (players and their saved data, scores, analytics), from the
// machine's clock, and from files in GS.DataFolder:
//   Databases/<version>/Missions.json, Purchasable.json, Aircraft.json   (version as sent, e.g. 1_0)
//   Databases/Missions.json, Purchasable.json, Aircraft.json             (any version)
//   CustomerService.json   grants: an array for every device, or {"<deviceId>": [ ... ], ...}
//   Downloadables/<shortCode>                                            (served as a file:// URL)
//   GameSparksStore.json   the server's own state, rewritten after each change
// A file that is missing answers a null value, which the game takes as "nothing new".
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using GameSparks.Platforms;

namespace GameSparks.Core
{
    internal class GSServer
    {
        private const string STORE_FILE = "GameSparksStore.json";
        private const int MAX_ANALYTICS = 1000;

        /// <summary>Event key prefix of a database query -> (scriptData key, file name).</summary>
        private static readonly Dictionary<string, string[]> gDatabases = new Dictionary<string, string[]>
        {
            { "MISSIONS", new[] { "missionData", "Missions.json" } },
            { "PURCHASABLE", new[] { "purchData", "Purchasable.json" } },
            { "AIRCRAFT", new[] { "aircraftData", "Aircraft.json" } },
        };

        private readonly string mFolder;
        private readonly GSStore mStore;
        /// <summary>
        /// This stub holds one signed-in player for the whole server, so each later request acts
        /// for that player. The hosted service instead signs in each connection separately.
        /// </summary>
        private string mUserId;     // the signed-in player, null until a sign-in succeeds

        internal GSServer(string folder)
        {
            mFolder = string.IsNullOrEmpty(folder) ? null : folder;
            mStore = Load();
        }

        /// <summary>Answers one request (JSON text) with the reply's JSON text.</summary>
        internal string Handle(string requestJson)
        {
            GSData request = GSJson.Parse(requestJson) as GSData ?? new GSData();
            string type = (request.GetString("@class") ?? string.Empty).TrimStart('.');
            GSData reply;
            switch (type)
            {
                case "DeviceAuthenticationRequest":
                    reply = DeviceAuthentication(request);
                    break;
                case "AuthenticationRequest":
                    reply = Authentication(request);
                    break;
                case "RegistrationRequest":
                    reply = Registration(request);
                    break;
                default:
                    if (mUserId == null)
                    {
                        reply = Error(Response(type), "authentication", "NOTAUTHORIZED");
                    }
                    else
                    {
                        reply = SignedIn(type, request);
                    }
                    break;
            }
            return reply.JSON;
        }

        private GSData SignedIn(string type, GSData request)
        {
            switch (type)
            {
                case "LogEventRequest":
                    return LogEvent(request);
                case "LogChallengeEventRequest":
                    // Nothing here creates challenges, so no challenge instance can be named.
                    return Error(Response(type), "challengeInstanceId", "INVALID");
                case "AnalyticsRequest":
                    return Analytics(request);
                case "GetDownloadableRequest":
                    return Downloadable(request);
                case "LeaderboardDataRequest":
                    return Leaderboard(request, false);
                case "AroundMeLeaderboardRequest":
                    return Leaderboard(request, true);
                default:
                    return Error(Response(type), "@class", "UNKNOWN");
            }
        }

        // ------------------------------------------------------------ sign-in

        private GSData DeviceAuthentication(GSData request)
        {
            GSData reply = Response("AuthenticationRequest");
            string deviceId = request.GetString("deviceId");
            if (string.IsNullOrEmpty(deviceId))
            {
                return Error(reply, "deviceId", "REQUIRED");
            }
            string userId;
            bool isNew = !mStore.devices.TryGetValue(deviceId, out userId) || !mStore.players.ContainsKey(userId);
            if (isNew)
            {
                userId = NewPlayer();
                mStore.devices[deviceId] = userId;
                Save();
            }
            return SignIn(reply, userId, isNew);
        }

        private GSData Authentication(GSData request)
        {
            GSData reply = Response("AuthenticationRequest");
            string userName = request.GetString("userName");
            string password = request.GetString("password");
            foreach (KeyValuePair<string, GSPlayer> pair in mStore.players)
            {
                if (userName != null && pair.Value.userName == userName && pair.Value.passwordHash == Hash(userName, password))
                {
                    return SignIn(reply, pair.Key, false);
                }
            }
            return Error(reply, "DETAILS", "UNRECOGNISED");
        }

        private GSData Registration(GSData request)
        {
            GSData reply = Response("RegistrationRequest");
            string userName = request.GetString("userName");
            string password = request.GetString("password");
            if (string.IsNullOrEmpty(userName))
            {
                return Error(reply, "USERNAME", "REQUIRED");
            }
            if (string.IsNullOrEmpty(password))
            {
                return Error(reply, "PASSWORD", "REQUIRED");
            }
            foreach (GSPlayer player in mStore.players.Values)
            {
                if (player.userName == userName)
                {
                    return Error(reply, "USERNAME", "TAKEN");
                }
            }
            // A signed-in player without a user name gets these; otherwise a new player is made.
            string userId = mUserId;
            bool isNew = userId == null || mStore.players[userId].userName != null;
            if (isNew)
            {
                userId = NewPlayer();
            }
            GSPlayer registered = mStore.players[userId];
            registered.userName = userName;
            registered.passwordHash = Hash(userName, password);
            registered.displayName = request.GetString("displayName");
            Save();
            return SignIn(reply, userId, isNew);
        }

        private GSData SignIn(GSData reply, string userId, bool isNew)
        {
            mUserId = userId;
            GSPlayer player = mStore.players[userId];
            reply.Set("userId", userId);
            reply.Set("newPlayer", isNew);
            if (player.displayName != null)
            {
                reply.Set("displayName", player.displayName);
            }
            return reply;
        }

        private string NewPlayer()
        {
            string userId = Guid.NewGuid().ToString("N").Substring(0, 24);
            mStore.players[userId] = new GSPlayer();
            return userId;
        }

        private static string Hash(string userName, string password)
        {
            return GameSparksUtil.MakeHmac(password ?? string.Empty, userName ?? string.Empty);
        }

        // ------------------------------------------------------------ events

        private GSData LogEvent(GSData request)
        {
            GSData reply = Response("LogEventRequest");
            GSData scriptData = new GSData();
            string eventKey = request.GetString("eventKey") ?? string.Empty;
            GSPlayer player = mStore.players[mUserId];

            if (eventKey == "STORE_PLAYER")
            {
                string playerData = request.GetString("PLAYER_DATA");
                if (playerData == null)
                {
                    return Error(reply, "PLAYER_DATA", "REQUIRED");
                }
                player.playerData = playerData;
                player.version = request.GetNumber("VERSION") ?? 0;
                Save();
            }
            else if (eventKey == "PLAYER_DATA_QUERY")
            {
                scriptData.Set("playerData", player.playerData);
                if (player.playerData != null)
                {
                    scriptData.Set("version", player.version);
                }
            }
            else if (eventKey == "QUERY_DATETIME")
            {
                // Milliseconds since 1970-01-01 UTC.
                scriptData.Set("dateTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            }
            else if (eventKey == "CUSTOMER_SERVICE")
            {
                object pending;
                if (!CustomerService(DeviceOf(request), out pending))
                {
                    return Error(reply, "CustomerService.json", "INVALID");
                }
                scriptData.Set("customerService", pending);
            }
            else if (eventKey == "CUSTOMER_SERVICE_ACK")
            {
                string deviceId = DeviceOf(request);
                string delivered;
                if (mStore.customerServiceDelivered.TryGetValue(deviceId, out delivered))
                {
                    mStore.customerServiceAcked[deviceId] = delivered;
                    mStore.customerServiceDelivered.Remove(deviceId);
                    Save();
                }
            }
            else if (IsDatabaseQuery(eventKey))
            {
                string prefix = eventKey.Substring(0, eventKey.IndexOf('_'));
                object database;
                if (!Database(gDatabases[prefix][1], request.GetString("version"), out database))
                {
                    return Error(reply, gDatabases[prefix][1], "INVALID");
                }
                scriptData.Set(gDatabases[prefix][0], database);
            }
            else if (eventKey.EndsWith("_SCORE", StringComparison.Ordinal) && eventKey.Length > "_SCORE".Length)
            {
                long? score = request.GetNumber("SCORE");
                if (score == null)
                {
                    return Error(reply, "SCORE", "REQUIRED");
                }
                GSScore best;
                if (!player.scores.TryGetValue(eventKey, out best) || score.Value > best.SCORE)
                {
                    player.scores[eventKey] = new GSScore { SCORE = score.Value, when = Now() };
                    Save();
                }
            }
            else if (eventKey.StartsWith("AWARD_", StringComparison.Ordinal) && eventKey.Length > "AWARD_".Length)
            {
                string achievement = eventKey.Substring("AWARD_".Length);
                if (!player.achievements.Contains(achievement))
                {
                    player.achievements.Add(achievement);
                    Save();
                }
            }
            else
            {
                return Error(reply, "eventKey", "INVALID");
            }

            reply.Set("scriptData", scriptData);
            return reply;
        }

        /// <summary>MISSIONS_QUERY, MISSIONS_VERSION_QUERY and the like for each database.</summary>
        private static bool IsDatabaseQuery(string eventKey)
        {
            foreach (string prefix in gDatabases.Keys)
            {
                if (eventKey == prefix + "_QUERY" || eventKey == prefix + "_VERSION_QUERY")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The database file for this version (or for any version); null when there is none.
        /// False when the file is not JSON.
        /// </summary>
        private bool Database(string fileName, string version, out object database)
        {
            database = null;
            List<string> candidates = new List<string>();
            if (IsPlainName(version))
            {
                candidates.Add(Path.Combine("Databases", version, fileName));
            }
            candidates.Add(Path.Combine("Databases", fileName));
            foreach (string candidate in candidates)
            {
                string path = InFolder(candidate);
                if (path != null && File.Exists(path))
                {
                    return TryParse(File.ReadAllText(path), out database);
                }
            }
            return true;
        }

        /// <summary>
        /// The grants in CustomerService.json for this device that it has not acknowledged; null
        /// when there are none. False when the file is not JSON.
        /// </summary>
        private bool CustomerService(string deviceId, out object pending)
        {
            pending = null;
            string path = InFolder("CustomerService.json");
            if (path == null || !File.Exists(path))
            {
                return true;
            }
            object root;
            if (!TryParse(File.ReadAllText(path), out root))
            {
                return false;
            }
            object grants = root;
            GSData byDevice = root as GSData;
            if (byDevice != null)
            {
                byDevice.BaseData.TryGetValue(deviceId, out grants);
            }
            List<object> list = grants as List<object>;
            if (list == null || list.Count == 0)
            {
                return true;
            }
            string text = GSJson.Write(list);
            string acked;
            if (mStore.customerServiceAcked.TryGetValue(deviceId, out acked) && acked == text)
            {
                return true;
            }
            mStore.customerServiceDelivered[deviceId] = text;
            Save();
            pending = list;
            return true;
        }

        private string DeviceOf(GSData request)
        {
            string deviceId = request.GetString("deviceId");
            return string.IsNullOrEmpty(deviceId) ? mUserId : deviceId;
        }

        // ------------------------------------------------------------ other requests

        private GSData Analytics(GSData request)
        {
            GSData data = request.GetGSData("data");
            mStore.analytics.Add(new GSAnalytics
            {
                userId = mUserId,
                key = request.GetString("key"),
                data = data == null ? null : data.JSON,
                when = Now(),
            });
            if (mStore.analytics.Count > MAX_ANALYTICS)
            {
                mStore.analytics.RemoveRange(0, mStore.analytics.Count - MAX_ANALYTICS);
            }
            Save();
            return Response("AnalyticsRequest");
        }

        private GSData Downloadable(GSData request)
        {
            GSData reply = Response("GetDownloadableRequest");
            string shortCode = request.GetString("shortCode");
            string path = IsPlainName(shortCode) ? InFolder(Path.Combine("Downloadables", shortCode)) : null;
            if (path == null || !File.Exists(path))
            {
                return Error(reply, "shortCode", "INVALID");
            }
            FileInfo file = new FileInfo(path);
            reply.Set("shortCode", shortCode);
            reply.Set("url", new Uri(file.FullName).AbsoluteUri);
            reply.Set("size", file.Length);
            reply.Set("lastModified", new DateTimeOffset(file.LastWriteTimeUtc).ToUnixTimeMilliseconds());
            return reply;
        }

        /// <summary>
        /// Board X_LEADERBOARD ranks the best SCORE of each player's X_SCORE events, highest first.
        /// </summary>
        private GSData Leaderboard(GSData request, bool aroundMe)
        {
            const string SUFFIX = "_LEADERBOARD";
            GSData reply = Response(aroundMe ? "AroundMeLeaderboardRequest" : "LeaderboardDataRequest");
            string code = request.GetString("leaderboardShortCode");
            if (code == null || !code.EndsWith(SUFFIX, StringComparison.Ordinal) || code.Length == SUFFIX.Length)
            {
                return Error(reply, "leaderboardShortCode", "INVALID");
            }
            string eventKey = code.Substring(0, code.Length - SUFFIX.Length) + "_SCORE";

            // Social boards hold the player and the named friends; there is no friend list here.
            List<string> only = null;
            if (request.GetBoolean("social") || request.Has("friendIds"))
            {
                only = request.GetStringList("friendIds") ?? new List<string>();
                only.Add(mUserId);
            }

            List<KeyValuePair<string, GSScore>> rows = new List<KeyValuePair<string, GSScore>>();
            foreach (KeyValuePair<string, GSPlayer> pair in mStore.players)
            {
                GSScore score;
                if ((only == null || only.Contains(pair.Key)) && pair.Value.scores.TryGetValue(eventKey, out score))
                {
                    rows.Add(new KeyValuePair<string, GSScore>(pair.Key, score));
                }
            }
            rows.Sort((a, b) => a.Value.SCORE != b.Value.SCORE ? b.Value.SCORE.CompareTo(a.Value.SCORE) : a.Value.when.CompareTo(b.Value.when));

            int count = (int)Math.Max(0, Math.Min(request.GetNumber("entryCount") ?? rows.Count, int.MaxValue));
            int start = (int)Math.Max(0, Math.Min(request.GetNumber("offset") ?? 0, rows.Count));
            if (aroundMe)
            {
                int mine = rows.FindIndex(row => row.Key == mUserId);
                start = mine < 0 ? rows.Count : Math.Max(0, Math.Min(mine - count / 2, rows.Count - count));
            }

            reply.Set("leaderboardShortCode", code);
            reply.Set("data", Entries(rows, start, count));
            long first = request.GetNumber("includeFirst") ?? 0;
            if (first > 0)
            {
                reply.Set("first", Entries(rows, 0, (int)Math.Min(first, rows.Count)));
            }
            long last = request.GetNumber("includeLast") ?? 0;
            if (last > 0)
            {
                int n = (int)Math.Min(last, rows.Count);
                reply.Set("last", Entries(rows, rows.Count - n, n));
            }
            return reply;
        }

        private List<object> Entries(List<KeyValuePair<string, GSScore>> rows, int start, int count)
        {
            List<object> entries = new List<object>();
            for (int i = start; i < rows.Count && i < start + count; i++)
            {
                GSPlayer player = mStore.players[rows[i].Key];
                GSData entry = new GSData();
                entry.Set("userId", rows[i].Key);
                entry.Set("userName", player.displayName ?? player.userName ?? string.Empty);
                entry.Set("rank", (long)(i + 1));
                entry.Set("SCORE", rows[i].Value.SCORE);
                entry.Set("when", DateTimeOffset.FromUnixTimeMilliseconds(rows[i].Value.when).UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));
                entries.Add(entry);
            }
            return entries;
        }

        // ------------------------------------------------------------ helpers

        /// <summary>A reply of the response class that answers this request type.</summary>
        private static GSData Response(string requestType)
        {
            string name = requestType.EndsWith("Request", StringComparison.Ordinal)
                ? requestType.Substring(0, requestType.Length - "Request".Length) + "Response"
                : requestType;
            return new GSData().Set("@class", "." + name);
        }

        private static GSData Error(GSData reply, string field, string problem)
        {
            return reply.Set("error", new GSData().Set(field, problem));
        }

        private static bool TryParse(string text, out object value)
        {
            try
            {
                value = GSJson.Parse(text);
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }

        /// <summary>A single file or folder name, not a path.</summary>
        private static bool IsPlainName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.IndexOf('/') < 0 && name.IndexOf('\\') < 0;
        }

        private string InFolder(string relative)
        {
            return mFolder == null ? null : Path.Combine(mFolder, relative);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private GSStore Load()
        {
            string path = InFolder(STORE_FILE);
            if (path != null && File.Exists(path))
            {
                try
                {
                    GSStore store = JsonMapper.ToObject<GSStore>(File.ReadAllText(path));
                    if (store != null)
                    {
                        return store.Complete();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameSparks: " + path + " unreadable, starting empty: " + e.Message);
                }
            }
            return new GSStore();
        }

        /// <summary>
        /// The server's state is written to GameSparksStore.json in a folder on this machine, while
        /// the hosted GameSparks service keeps player state on its own servers. With no folder set,
        /// nothing is written and the state lasts only as long as this GSServer.
        /// </summary>
        private void Save()
        {
            string path = InFolder(STORE_FILE);
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(mFolder);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonMapper.ToJson(mStore));
            File.Move(temp, path, true);
        }
    }

    /// <summary>The server's state, as saved in GameSparksStore.json.</summary>
    internal class GSStore
    {
        public Dictionary<string, string> devices = new Dictionary<string, string>();             // deviceId -> userId
        public Dictionary<string, GSPlayer> players = new Dictionary<string, GSPlayer>();         // userId -> player
        public Dictionary<string, string> customerServiceDelivered = new Dictionary<string, string>();  // deviceId -> grants JSON
        public Dictionary<string, string> customerServiceAcked = new Dictionary<string, string>();      // deviceId -> grants JSON
        public List<GSAnalytics> analytics = new List<GSAnalytics>();

        /// <summary>Fills what a file left out.</summary>
        internal GSStore Complete()
        {
            devices = devices ?? new Dictionary<string, string>();
            players = players ?? new Dictionary<string, GSPlayer>();
            customerServiceDelivered = customerServiceDelivered ?? new Dictionary<string, string>();
            customerServiceAcked = customerServiceAcked ?? new Dictionary<string, string>();
            analytics = analytics ?? new List<GSAnalytics>();
            foreach (GSPlayer player in players.Values)
            {
                player.scores = player.scores ?? new Dictionary<string, GSScore>();
                player.achievements = player.achievements ?? new List<string>();
            }
            return this;
        }
    }

    internal class GSPlayer
    {
        public string userName;
        public string passwordHash;
        public string displayName;
        public string playerData;       // STORE_PLAYER's PLAYER_DATA; null until stored
        public long version;            // STORE_PLAYER's VERSION
        public Dictionary<string, GSScore> scores = new Dictionary<string, GSScore>();   // event key -> best
        public List<string> achievements = new List<string>();
    }

    internal class GSScore
    {
        public long SCORE;
        public long when;               // ms since 1970-01-01 UTC
    }

    internal class GSAnalytics
    {
        public string userId;
        public string key;
        public string data;             // JSON text
        public long when;
    }
}
