/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to STORE_PLAYER. Chained setters add a
 * challenge instance id, a PLAYER_DATA string and a numeric VERSION, and the reply is wrapped as a
 * plain LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_STORE_PLAYER : GSTypedRequest<LogChallengeEventRequest_STORE_PLAYER, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_STORE_PLAYER() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "STORE_PLAYER");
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
		public LogChallengeEventRequest_STORE_PLAYER SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_STORE_PLAYER Set_PLAYER_DATA(string value)
		{
			// The player data travels as a single string under the upper-case key PLAYER_DATA, so
			// any structure in it has to be encoded by the caller.
			request.AddString("PLAYER_DATA", value);
			return this;
		}

		public LogChallengeEventRequest_STORE_PLAYER Set_VERSION(long value)
		{
			// Unlike the version query events, VERSION here is written as a number, not a string.
			request.AddNumber("VERSION", value);
			return this;
		}

	}
}
