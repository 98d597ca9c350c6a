using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// One player's entry in a game session's round_data: the same fields as PR_Score and
	/// PR_LevelScore, with an integer score. The empty constructor stands for a player with no
	/// entry.
	/// </summary>
	public class PR_GameRoundData : PR_Resource
	{
		public string fb_id = string.Empty;
		public string player_id = string.Empty;
		public string player_name = string.Empty;
		public int score = 0;

		public PR_GameRoundData()
		{
		}

		public PR_GameRoundData(JObject data)
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			fb_id = PR_Utility.ParseString(data, "fb_id", false);
			player_id = PR_Utility.ParseString(data, "player_id", false);
			player_name = PR_Utility.ParseString(data, "player_name", false);
			score = PR_Utility.ParseInt(data, "score");
		}
	}
}
