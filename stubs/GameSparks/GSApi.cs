// Stand-in for the GameSparks SDK (the game's backend server SDK, which can't be had): the SDK's
// own request and response classes that the game sends and reads (device, user-name and
// registration sign-in, analytics, downloadables, the base responses of the game's generated
// event and leaderboard classes) and the message hook. The answers come from the in-process
// server in GSServer.cs.
using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api
{
    /// <summary>
    /// Where messages that the server pushes would go. The in-process server pushes none.
    /// </summary>
    public static class GSMessageHandler
    {
        public static Action<GSMessage> _AllMessages;
    }
}

namespace GameSparks.Api.Messages
{
    /// <summary>A message pushed by the server (none are, here).</summary>
    public class GSMessage : GSTypedResponse
    {
        internal GSMessage(GSData data) : base(data)
        {
        }

        public override string ToString()
        {
            return JSONString;
        }
    }
}

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Signs in by device id: the server answers the user id that this device id has (a new one
    /// the first time). The constructor puts GS.DeviceId under "deviceId".
    /// </summary>
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
        {
            request.AddString("deviceId", GS.DeviceId);
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AuthenticationResponse(response as GSData);
        }
    }

    /// <summary>Signs in with a user name and password that a RegistrationRequest set.</summary>
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest")
        {
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AuthenticationResponse(response as GSData);
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public AuthenticationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }
    }

    /// <summary>
    /// Gives the signed-in player (or a new one) a user name and password; fails when the name is
    /// taken.
    /// </summary>
    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest")
        {
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new RegistrationResponse(response as GSData);
        }

        public RegistrationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public RegistrationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            request.AddString("displayName", displayName);
            return this;
        }
    }

    /// <summary>Records an analytics event (a key and optional data) for the signed-in player.</summary>
    public class AnalyticsRequest : GSTypedRequest<AnalyticsRequest, AnalyticsResponse>
    {
        public AnalyticsRequest() : base("AnalyticsRequest")
        {
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AnalyticsResponse(response as GSData);
        }

        public AnalyticsRequest SetKey(string key)
        {
            request.AddString("key", key);
            return this;
        }

        public AnalyticsRequest SetData(GSRequestData data)
        {
            request.Set("data", data);
            return this;
        }
    }

    /// <summary>Asks where the downloadable with this short code can be fetched.</summary>
    public class GetDownloadableRequest : GSTypedRequest<GetDownloadableRequest, GetDownloadableResponse>
    {
        public GetDownloadableRequest() : base("GetDownloadableRequest")
        {
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new GetDownloadableResponse(response as GSData);
        }

        public GetDownloadableRequest SetShortCode(string shortCode)
        {
            request.AddString("shortCode", shortCode);
            return this;
        }
    }
}

namespace GameSparks.Api.Responses
{
    /// <summary>Answer to a LogEventRequest; the event's results are under "scriptData".</summary>
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data)
        {
        }
    }

    /// <summary>Answer to a LogChallengeEventRequest.</summary>
    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data)
        {
        }
    }

    /// <summary>Answer to a sign-in; "userId" holds the player's id.</summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data)
        {
        }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data)
        {
        }
    }

    public class AnalyticsResponse : GSTypedResponse
    {
        public AnalyticsResponse(GSData data) : base(data)
        {
        }
    }

    public class GetDownloadableResponse : GSTypedResponse
    {
        public GetDownloadableResponse(GSData data) : base(data)
        {
        }

        /// <summary>Where to fetch the downloadable: a file:// URL into the server's folder.</summary>
        public string Url
        {
            get { return response == null ? null : response.GetString("url"); }
        }
    }

    /// <summary>A page of a leaderboard: "data", and "first"/"last" when asked for.</summary>
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data)
        {
        }

        /// <summary>One entry of a leaderboard: userId, userName, rank, when and the score fields.</summary>
        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data)
            {
            }
        }
    }

    /// <summary>The entries around the signed-in player's, in the same form as LeaderboardDataResponse.</summary>
    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data)
        {
        }
    }
}
