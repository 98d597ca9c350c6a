/*
 * Pooled leaderboard row that can show a player ranked by a custom data field, a tournament score
 * or a clan war score. Each Initialise overload stores its source and nulls the other two.
 * onItemClicked then uses whichever one is set to open Box_OtherPlayerProfile.
 */
using UnityEngine;
using AldaRex;
using Facebook.Unity;

public class LeaderboardItem : PoolObject
{
	public UI_Button			btnItem;
	public UI_Image				profilePicture;
	public Sprite				defaultSprite;
	public UnityEngine.UI.Text	txtRank;
	public UnityEngine.UI.Text	txtName;
	public UnityEngine.UI.Text	txtScore;

	PR_TournamentScore			tournamentScore;
	PR_ClanWarScore				clanWarScore;
	PR_Player					player; 
	
	string						facebookID = string.Empty;

	protected override void Started()
	{
		base.Started();

		btnItem.AddEventListener(gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Initialise(int rankIndex, PR_Player player, string custom_data_field)
	{
		this.player = player;
		tournamentScore = null;
		clanWarScore = null;

		// Ranks are zero-based, so index 0 shows #1. Only player rows get the # prefix.
		txtRank.text = "#" + (rankIndex + 1).ToString();
		txtName.text = player.name;
		// The score is the named field, parsed as an int from the player's custom_data.
		txtScore.text = PR_Utility.ParseInt(player.custom_data, custom_data_field).ToString();

		profilePicture.AssignDefault(defaultSprite);
		profilePicture.LoadImage(player.fb_id, true);
	}

	public void Initialise(int rankIndex, PR_TournamentScore tournamentScore)
	{
		this.tournamentScore = tournamentScore;
		player = null;
		clanWarScore = null;

		txtRank.text = (rankIndex + 1).ToString();
		txtName.text = tournamentScore.player_name;
		txtScore.text = tournamentScore.score.ToString();

		profilePicture.AssignDefault(defaultSprite);
		profilePicture.LoadImage(tournamentScore.fb_id, true);
	}
	
	public void Initialise(int rankIndex, PR_ClanWarScore clanWarScore)
	{
		this.clanWarScore = clanWarScore;
		player = null;
		tournamentScore = null;
		
		txtRank.text = (rankIndex + 1).ToString();
		txtName.text = PR_Utility.ParseString(clanWarScore.clan, "name");
		txtScore.text = clanWarScore.score.ToString();
		
		profilePicture.AssignDefault(defaultSprite);
		// The default sprite is replaced at once by the clan logo chosen from the clan's
		// logo_type; nothing is downloaded for clan rows.
		profilePicture.AssignDefault(IconManager.instance.GetClanLogoFromString(PR_Utility.ParseString(clanWarScore.clan, "logo_type")));
	}
	
	private void onItemClicked()
	{
		// A player's row opens that player; a tournament row knows its player by the ids.
		PR_Player player = this.player;
		if (tournamentScore != null)
		{
			// A new PR_Player that carries only my_id and user_id from the score.
			player = new PR_Player();
			player.my_id = tournamentScore.player_id;
			player.user_id = tournamentScore.user_id;
		}

		// For a clan row both player and tournamentScore are null, so null is passed to Show.
		Box_OtherPlayerProfile.instance.Show(player);
	}
}
