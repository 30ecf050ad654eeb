/*
 * Sends a LogEventRequest whose eventKey is fixed to CUSTOMER_SERVICE, with a deviceId string, and
 * wraps the reply as a LogEventResponse. It has no challenge instance id.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_CUSTOMER_SERVICE : GSTypedRequest<LogEventRequest_CUSTOMER_SERVICE, LogEventResponse>
	{	        
		public LogEventRequest_CUSTOMER_SERVICE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CUSTOMER_SERVICE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		public LogEventRequest_CUSTOMER_SERVICE Set_deviceId(string value)
		{
			// Adds deviceId beside the fixed eventKey in the same request data.
			request.AddString("deviceId", value);
			return this;
		}

	}
}
