/*
 * Sends a LogEventRequest whose eventKey is fixed to MISSIONS_QUERY and wraps the reply as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_MISSIONS_QUERY : GSTypedRequest<LogEventRequest_MISSIONS_QUERY, LogEventResponse>
	{	        
		public LogEventRequest_MISSIONS_QUERY() : base("LogEventRequest")
		{
			// With no setters defined, this key is the whole event-specific payload.
			request.AddString("eventKey", "MISSIONS_QUERY");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

	}
}
