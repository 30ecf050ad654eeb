/*
 * Sends a LogEventRequest whose eventKey is fixed to PURCHASABLE_QUERY and wraps the reply as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_PURCHASABLE_QUERY : GSTypedRequest<LogEventRequest_PURCHASABLE_QUERY, LogEventResponse>
	{	        
		public LogEventRequest_PURCHASABLE_QUERY() : base("LogEventRequest")
		{
			// This is the only event-specific field, because the class defines no setters.
			request.AddString("eventKey", "PURCHASABLE_QUERY");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

	}
}
