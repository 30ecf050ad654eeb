/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to MISSIONS_QUERY. The only extra field
 * is an optional challenge instance id, and the reply is wrapped as a plain
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_MISSIONS_QUERY : GSTypedRequest<LogChallengeEventRequest_MISSIONS_QUERY, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_MISSIONS_QUERY() : base("LogChallengeEventRequest")
		{
			// No other attribute setter exists, so the request carries just this key plus any
			// challengeInstanceId.
			request.AddString("eventKey", "MISSIONS_QUERY");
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
		public LogChallengeEventRequest_MISSIONS_QUERY SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

	}
}
