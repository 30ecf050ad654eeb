/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to LEVEL1_SCORE, carrying a challenge
 * instance id and a numeric SCORE added through chained setters. The reply is wrapped as a plain
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_LEVEL1_SCORE : GSTypedRequest<LogChallengeEventRequest_LEVEL1_SCORE, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_LEVEL1_SCORE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEVEL1_SCORE");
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
		public LogChallengeEventRequest_LEVEL1_SCORE SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_LEVEL1_SCORE Set_SCORE(long value)
		{
			// The score is sent as a number under the upper-case key SCORE, the same name that
			// _LeaderboardEntry_LEVEL1_LEADERBOARD reads its SCORE property from.
			request.AddNumber("SCORE", value);
			return this;
		}

	}
}
