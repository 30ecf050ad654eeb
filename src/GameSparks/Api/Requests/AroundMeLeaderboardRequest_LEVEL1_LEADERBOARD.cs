/*
 * Builds an AroundMeLeaderboardRequest that is fixed to the LEVEL1_LEADERBOARD short code, and
 * turns the reply into the matching typed response. The constructor writes the short code into the
 * inherited request data. Each setter adds one more field to that same data and returns the
 * instance, so calls can be chained. BuildResponse wraps whatever object the base class passes
 * back.
 */
namespace GameSparks.Api.Requests
{
	using System.Collections.Generic;
	using GameSparks.Api;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Core;
	
	public class AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD : GSTypedRequest<AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD, AroundMeLeaderboardResponse_LEVEL1_LEADERBOARD>
	{	        
		/// <summary>
		/// The base class gets the request type name, and the short code is added right after, so
		/// every instance targets this leaderboard before any setter runs.
		/// </summary>
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "LEVEL1_LEADERBOARD");
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// If the object is not GSData, the as cast yields null, and that null goes into the
			// response constructor unchanged.
			return new AroundMeLeaderboardResponse_LEVEL1_LEADERBOARD(response as GSData);
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetEntryCount(long entryCount)
		{		
			request.AddNumber("entryCount", entryCount);
			// Returning the same instance allows chains such as new
			// AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD().SetEntryCount(10).SetSocial(true).
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetFriendIds(List<string> friendIds)
		{		
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetIncludeFirst(long includeFirst)
		{		
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetIncludeLast(long includeLast)
		{		
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetSocial(bool social)
		{		
			request.AddBoolean("social", social);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetTeamIds(List<string> teamIds)
		{		
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		///<returns>
		/// this
		///</returns>        
		public AroundMeLeaderboardRequest_LEVEL1_LEADERBOARD SetTeamTypes(List<string> teamTypes)
		{		
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
