/*
 * Sends a LogEventRequest whose eventKey is fixed to STORE_PLAYER, with a PLAYER_DATA string and a
 * numeric VERSION, and wraps the reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_STORE_PLAYER : GSTypedRequest<LogEventRequest_STORE_PLAYER, LogEventResponse>
	{	        
		public LogEventRequest_STORE_PLAYER() : base("LogEventRequest")
		{
			request.AddString("eventKey", "STORE_PLAYER");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		public LogEventRequest_STORE_PLAYER Set_PLAYER_DATA(string value)
		{
			// The player data is sent as one string, so the caller must encode any structure in
			// it.
			request.AddString("PLAYER_DATA", value);
			return this;
		}

		public LogEventRequest_STORE_PLAYER Set_VERSION(long value)
		{
			// VERSION is sent as a number here, unlike the string version of the query events.
			request.AddNumber("VERSION", value);
			return this;
		}

	}
}
