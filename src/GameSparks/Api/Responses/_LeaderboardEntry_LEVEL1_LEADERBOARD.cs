namespace GameSparks.Api.Responses
{			
	using GameSparks.Api.Messages;
	using GameSparks.Api.Requests;
	using GameSparks.Core;
	
	/// <summary>
	/// Wrapper around the leaderboard json snippet associated with <see cref="LeaderboardDataResponse_LEVEL1_LEADERBOARD"/> and
	/// <see cref="AroundMeLeaderboardResponse_LEVEL1_LEADERBOARD"/>
	///</summary>
	public class _LeaderboardEntry_LEVEL1_LEADERBOARD : LeaderboardDataResponse._LeaderboardData
	

	{
		public _LeaderboardEntry_LEVEL1_LEADERBOARD(GSData data) : base(data){}
		
		///<summary>
		///Score
		///</summary>
		public long? SCORE{
			// Nullable, so check HasValue before use. SCORE is the same attribute name the score
			// events send.
			get{return response.GetNumber("SCORE");}
		}
		
	}
}
