/*
 * Sends a LogChallengeEventRequest whose eventKey is fixed to CUSTOMER_SERVICE_ACK. Chained
 * setters carry a challenge instance id and a deviceId string, and the reply is wrapped as a plain
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogChallengeEventRequest_CUSTOMER_SERVICE_ACK : GSTypedRequest<LogChallengeEventRequest_CUSTOMER_SERVICE_ACK, LogChallengeEventResponse>
	{	        
		public LogChallengeEventRequest_CUSTOMER_SERVICE_ACK() : base("LogChallengeEventRequest")
		{
			// The event key is fixed at construction, so the setters below only add attributes
			// beside it.
			request.AddString("eventKey", "CUSTOMER_SERVICE_ACK");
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
		public LogChallengeEventRequest_CUSTOMER_SERVICE_ACK SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CUSTOMER_SERVICE_ACK Set_deviceId(string value)
		{
			// The string is stored under the key deviceId, next to the eventKey and any
			// challengeInstanceId already added.
			request.AddString("deviceId", value);
			return this;
		}

	}
}
