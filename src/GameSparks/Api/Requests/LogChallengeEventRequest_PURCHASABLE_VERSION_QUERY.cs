/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to PURCHASABLE_VERSION_QUERY, with a
 * challenge instance id and a version string added through chained setters. The reply is wrapped
 * as a plain LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_PURCHASABLE_VERSION_QUERY : GSTypedRequest<LogChallengeEventRequest_PURCHASABLE_VERSION_QUERY, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_PURCHASABLE_VERSION_QUERY() : base("LogChallengeEventRequest")
		{
			// Fixed at construction, so chained setters never need to supply the event name.
			request.AddString("eventKey", "PURCHASABLE_VERSION_QUERY");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		/// <summary>
		/// The id of the challenge instance the event is logged against
		///</summary>
		///<returns>
		/// this
		///</returns>        
		public LogChallengeEventRequest_PURCHASABLE_VERSION_QUERY SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_PURCHASABLE_VERSION_QUERY Set_version(string value)
		{
			// The version goes in as a string under the lower-case key version, alongside the
			// fixed eventKey.
			request.AddString("version", value);
			return this;
		}

	}
}
