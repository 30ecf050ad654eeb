namespace GameSparks.Api.Requests
{
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	/// <summary>
	/// Logs the AWARD_ACH1 event outside any challenge. It carries only its fixed event key, so a
	/// new instance is ready to send.
	/// </summary>
	public class LogEventRequest_AWARD_ACH1 : GSTypedRequest<LogEventRequest_AWARD_ACH1, LogEventResponse>
	{	        
		public LogEventRequest_AWARD_ACH1() : base("LogEventRequest")
		{
			request.AddString("eventKey", "AWARD_ACH1");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

	}
}
