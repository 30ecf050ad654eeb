/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to QUERY_DATETIME, with an optional
 * challenge instance id, and wraps the reply as a plain LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_QUERY_DATETIME : GSTypedRequest<LogChallengeEventRequest_QUERY_DATETIME, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_QUERY_DATETIME() : base("LogChallengeEventRequest")
		{
			// No other attribute setter is defined, so the request holds only this key and any
			// challengeInstanceId.
			request.AddString("eventKey", "QUERY_DATETIME");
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
		public LogChallengeEventRequest_QUERY_DATETIME SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

	}
}
