/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to CUSTOMER_SERVICE. Chained setters
 * add a challenge instance id and a deviceId string, and the reply becomes a plain
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_CUSTOMER_SERVICE : GSTypedRequest<LogChallengeEventRequest_CUSTOMER_SERVICE, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_CUSTOMER_SERVICE() : base("LogChallengeEventRequest")
		{
			// Because the key is written in the constructor, the event name cannot be changed or
			// left out by callers.
			request.AddString("eventKey", "CUSTOMER_SERVICE");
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
		public LogChallengeEventRequest_CUSTOMER_SERVICE SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CUSTOMER_SERVICE Set_deviceId(string value)
		{
			// Writes the value under the literal key deviceId, in the same request data that
			// already holds eventKey.
			request.AddString("deviceId", value);
			return this;
		}

	}
}
