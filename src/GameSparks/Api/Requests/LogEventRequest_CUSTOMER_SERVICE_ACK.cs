/*
 * Sends a LogEventRequest whose eventKey is fixed to CUSTOMER_SERVICE_ACK and which carries a
 * deviceId string. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_CUSTOMER_SERVICE_ACK : GSTypedRequest<LogEventRequest_CUSTOMER_SERVICE_ACK, LogEventResponse>
	{	        
		public LogEventRequest_CUSTOMER_SERVICE_ACK() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CUSTOMER_SERVICE_ACK");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		public LogEventRequest_CUSTOMER_SERVICE_ACK Set_deviceId(string value)
		{
			// Stored under the key deviceId, and returns the instance for chaining.
			request.AddString("deviceId", value);
			return this;
		}

	}
}
