namespace GameSparks.Api.Responses
{			
	using GameSparks.Api.Messages;
	using GameSparks.Api.Requests;
	using GameSparks.Core;
	
	/// <summary>
	/// Contains the logged in player's entry, and a page of entries
	///</summary>
	public class AroundMeLeaderboardResponse_LEVEL1_LEADERBOARD : AroundMeLeaderboardResponse

	{
		public AroundMeLeaderboardResponse_LEVEL1_LEADERBOARD(GSData data) : base(data){}

		/// <summary>
		/// An enumerator of <see cref="_LeaderboardEntry_LEVEL1_LEADERBOARD"/>
		//</summary>
		public GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD> Data_LEVEL1_LEADERBOARD{
			// Each read builds a new enumerable over the data list and wraps every object as a
			// LEVEL1_LEADERBOARD entry. Keep the result rather than re-reading it inside a loop.
			get{return new GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_LEVEL1_LEADERBOARD(data); });}
		}
		
		///<summary>
		/// An enumerator of <see cref="_LeaderboardEntry_LEVEL1_LEADERBOARD"/>
		//</summary>
		public GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD> First_LEVEL1_LEADERBOARD{
			// The first and last lists are read the same way, each from its own key, and are also
			// rebuilt on every read.
			get{return new GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_LEVEL1_LEADERBOARD(data); });}
		}
		
		///<summary>
		/// An enumerator of <see cref="_LeaderboardEntry_LEVEL1_LEADERBOARD"/>
		//</summary>
		public GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD> Last_LEVEL1_LEADERBOARD{
			get{return new GSEnumerable<_LeaderboardEntry_LEVEL1_LEADERBOARD>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_LEVEL1_LEADERBOARD(data); });}
		}
	}
}
