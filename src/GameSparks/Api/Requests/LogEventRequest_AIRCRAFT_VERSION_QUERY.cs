/*
 * Builds a GameSparks LogEventRequest whose eventKey is fixed at AIRCRAFT_VERSION_QUERY, and wraps
 * the server's reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	/// <summary>
	/// Sends AIRCRAFT_VERSION_QUERY with a version attribute.
	/// </summary>
	public class LogEventRequest_AIRCRAFT_VERSION_QUERY : GSTypedRequest<LogEventRequest_AIRCRAFT_VERSION_QUERY, LogEventResponse>
	{	        
		public LogEventRequest_AIRCRAFT_VERSION_QUERY() : base("LogEventRequest")
		{
			request.AddString("eventKey", "AIRCRAFT_VERSION_QUERY");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		public LogEventRequest_AIRCRAFT_VERSION_QUERY Set_version(string value)
		{
			request.AddString("version", value);
			// Returning the request lets Set_version be chained with other calls on it.
			return this;
		}

	}
}
