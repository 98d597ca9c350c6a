using System.Collections;

using UnityEngine;

namespace AldaRex
{
	// This class is to fetch the list of transaction the player
	// has made in the tournament to participate in.
	public class PR_TournamentTransaction : PR_Resource
	{
		public double score = 0;
		public string player_id = string.Empty;

		public string player_name = string.Empty;
		public string game_type = string.Empty;

        public PR_TournamentTransaction (): 
		base ()
		{
			
		}

		public PR_TournamentTransaction (Hashtable data):
		base ()
		{
			SetData(data);
		}
	}
}
