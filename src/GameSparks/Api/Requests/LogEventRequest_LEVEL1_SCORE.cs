/*
 * Sends a LogEventRequest whose eventKey is fixed to LEVEL1_SCORE, with a numeric SCORE, and wraps
 * the reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class LogEventRequest_LEVEL1_SCORE : GSTypedRequest<LogEventRequest_LEVEL1_SCORE, LogEventResponse>
	{	        
		public LogEventRequest_LEVEL1_SCORE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEVEL1_SCORE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		public LogEventRequest_LEVEL1_SCORE Set_SCORE(long value)
		{
			// The upper-case key SCORE matches the name that the typed leaderboard entry reads.
			request.AddNumber("SCORE", value);
			return this;
		}

	}
}
