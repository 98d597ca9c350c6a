using UnityEngine;
using Newtonsoft.Json.Linq;


namespace AldaRex
{
	// You can inherit this class too.
	public class PR_TournamentScore : PR_LeaderboardScore
	{
		
		public PR_TournamentScore () :
		base ()
		{
			
		}
		
		public PR_TournamentScore (JObject data) :
        base ()
		{
			SetData(data);
		}
	}
}
