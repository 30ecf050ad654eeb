namespace GameSparks.Api.Requests
{
	using System.Collections.Generic;
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	/// <summary>
	/// Fetches a page of LEVEL1_LEADERBOARD. The typed response exposes each entry's SCORE.
	/// </summary>
	public class LeaderboardDataRequest_LEVEL1_LEADERBOARD : GSTypedRequest<LeaderboardDataRequest_LEVEL1_LEADERBOARD, LeaderboardDataResponse_LEVEL1_LEADERBOARD>
	{	        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD() : base("LeaderboardDataRequest")
		{
			// The leaderboard short code is fixed, so this class only ever reads
			// LEVEL1_LEADERBOARD.
			request.AddString("leaderboardShortCode", "LEVEL1_LEADERBOARD");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The cast to GSData yields null when the reply object is of another GSObject type.
			return new LeaderboardDataResponse_LEVEL1_LEADERBOARD(response as GSData);
		}

		/// <summary>
		/// If a challenge instance id is supplied this request will return all the instances players with their updated
		/// scores from the challenge in the data element
		///</summary>
		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetChallengeInstanceId(string challengeInstanceId)
		{		
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetEntryCount(long entryCount)
		{		
			// Works with SetOffset for paging. For example, entryCount 20 with offset 40 starts at
			// entry 40, which is the third page of 20.
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetFriendIds(List<string> friendIds)
		{		
			// List setters send string lists, and each returns this so calls can be chained.
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetIncludeFirst(long includeFirst)
		{		
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetIncludeLast(long includeLast)
		{		
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		///  An integer start point in the social leaderboard entries, useful for paging (note, the
		///  current player's data is returned regardless of the offset)
		///</summary>
		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetOffset(long offset)
		{		
			request.AddNumber("offset", offset);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetSocial(bool social)
		{		
			request.AddBoolean("social", social);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetTeamIds(List<string> teamIds)
		{		
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public LeaderboardDataRequest_LEVEL1_LEADERBOARD SetTeamTypes(List<string> teamTypes)
		{		
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
