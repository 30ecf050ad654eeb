/*
 * Sends a LogEventRequest whose eventKey is fixed to QUERY_DATETIME and wraps the reply as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_QUERY_DATETIME : GSTypedRequest<LogEventRequest_QUERY_DATETIME, LogEventResponse>
	{	        
		public LogEventRequest_QUERY_DATETIME() : base("LogEventRequest")
		{
			// With no setters, the request carries only this key beyond the base fields.
			request.AddString("eventKey", "QUERY_DATETIME");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

	}
}
