/*
 * A popup filled from one tournament record: banner image, name, prize text, entry fee, player
 * count, and a line showing either time left or the tournament's status. Show(tournament) shows
 * the box and then sets each of these fields in turn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;
using System;

public class Box_TournamentInfo : HUDBox
{
	#region Singleton
    static Box_TournamentInfo s_Instance = null;

    public static Box_TournamentInfo instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(Box_TournamentInfo)) as Box_TournamentInfo;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

	public Sprite defaultImage;
    public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtTitlePlayers;
	public FontSelector txtTitleEntryFees;
	public FontSelector txtTitleDate;
	public FontSelector txtPrize;
	public FontSelector txtPlayers;
	public FontSelector txtEntryFees;
	public FontSelector txtDate;

	protected override void Started() {
		
        base.Started();
    }

	public void Show(PR_Leaderboard tournament)
	{
		base.Show();

		string imageLink = PR_Utility.ParseString(tournament.images, "banner_url_500");
        // The fallback sprite is assigned before the banner load is started.
        imgIcon.AssignDefault(defaultImage);
		imgIcon.LoadImage(imageLink);

		txtTitle.SetText(PR_Utility.ParseString(tournament.name, "mm"), false);
		txtPrize.SetText(PR_Utility.ParseString(tournament.description, "mm"), false);
		txtTitleDate.SetText(Localisation.instance.GetText("ID_EndIn") +  " :", true);
		txtTitlePlayers.SetText(Localisation.instance.GetText("ID_Players") + " :", true);
		txtTitleEntryFees.SetText(Localisation.instance.GetText("ID_EntryFees") + " :", true);


		// The fee shown is the first non-zero price, checked in the order tickets, coins, gems. A
		// record with none of them shows free entry.
		if( tournament.tickets_required > 0)
		{
			// This displays the tournament's required amount.
			txtEntryFees.SetText(tournament.tickets_required + " ticket(s)", false);
		}
		else if( tournament.coins_required >0)
		{
			txtEntryFees.SetText( tournament.coins_required + " coins", false);
		}
		else if( tournament.gems_required >0)
		{
			txtEntryFees.SetText( tournament.gems_required + " gems", false);
		}
		else
		{
			// This is passed as an id to translate, unlike the fee texts above, which are shown as
			// they are.
			txtEntryFees.SetText("ID_FreeEntry", true);
		}

		// A players_required of 0 means there is no limit, shown for example as 12/~.
		if( tournament.players_required == 0)
		{
			txtPlayers.SetText( string.Format("{0}/{1}", tournament.num_players, "~"), false);
		}
		else
		{
			txtPlayers.SetText( string.Format("{0}/{1}", tournament.num_players, tournament.players_required), false);
		}
		
		// end_date is compared with the current UTC time.
		TimeSpan timeSpan = tournament.end_date - DateTime.UtcNow;
		
		string strDate = string.Empty;
		// Example: 2.5 days left shows "2 days 12 hours", and 3 hours 20 minutes left shows "3
		// hours 20 min".
		if( timeSpan.TotalDays >= 1)
		{
			strDate = string.Format("{0} days {1} hours", Mathf.FloorToInt( (float)timeSpan.TotalDays), timeSpan.Hours);
		}
		else if( timeSpan.TotalHours >= 1)
		{
			strDate = string.Format("{0} hours {1} min", Mathf.FloorToInt( (float)timeSpan.TotalHours), timeSpan.Minutes);
		}
		else
		{
			// This branch is also reached when the end date has passed; the minute value
			// is then shown as 0.
			strDate = string.Format("{0} minutes", Mathf.Max(0, Mathf.FloorToInt( (float)timeSpan.TotalMinutes)));
		}
		
		// A started tournament shows the time left and a completed one shows its status. An
		// unstarted one shows the time left if it is free, and "not started yet" if it costs
		// tickets, coins or gems.
		if( tournament.started)
		{
			txtDate.SetText(strDate, false);
		}
		else if( tournament.completed)
		{
			txtDate.SetText("ID_TournamentCompleted", true);
		}
		else if (tournament.tickets_required == 0 && tournament.coins_required == 0 && tournament.gems_required == 0)
		{
			txtDate.SetText(strDate, false);
		}
		else 
		{
			txtDate.SetText("ID_NotStartedYet", true);
		}

	}


}
