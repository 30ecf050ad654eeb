/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to AWARD_ACH1, with an optional
 * challenge instance id, and wraps the reply in a plain LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_AWARD_ACH1 : GSTypedRequest<LogChallengeEventRequest_AWARD_ACH1, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_AWARD_ACH1() : base("LogChallengeEventRequest")
		{
			// The key is set only here, so every instance logs this same event, and the setter
			// only adds a field next to it.
			request.AddString("eventKey", "AWARD_ACH1");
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
		public LogChallengeEventRequest_AWARD_ACH1 SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

	}
}
