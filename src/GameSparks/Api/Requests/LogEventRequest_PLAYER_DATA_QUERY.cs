/*
 * Sends a LogEventRequest whose eventKey is fixed to PLAYER_DATA_QUERY and wraps the reply as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_PLAYER_DATA_QUERY : GSTypedRequest<LogEventRequest_PLAYER_DATA_QUERY, LogEventResponse>
	{	        
		public LogEventRequest_PLAYER_DATA_QUERY() : base("LogEventRequest")
		{
			// No setters exist, so this key is all the request adds beyond the base fields.
			request.AddString("eventKey", "PLAYER_DATA_QUERY");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

	}
}
