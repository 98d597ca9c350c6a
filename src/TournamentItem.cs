/*
 * List row for a tournament or clan war, both held as the same PR_Leaderboard reference.
 * Initialise attaches the toggle to a group, switches it off and draws banner, remaining time,
 * status, entry cost, player count and a tick when it is the player's current tournament.
 * Selecting the toggle stores the leaderboard globally and broadcasts it. A TournamentEntered
 * message with the same id replaces the stored data and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using System;

public class TournamentItem : PoolObject
{
	PR_Leaderboard leaderboard;
	public UI_ToggleButton btnTournament;
	public UI_Button btnInfo;
	public Sprite defaultImage;
	public UI_Image imgIcon;
	public UI_Image imgIconChecked;
	public GameObject objTick;
	public GameObject objTicket01;
	public GameObject objCoin01;
	public GameObject objGems01;
	public GameObject objMoneyPoints01;
	public FontSelector txtStatus;
	public FontSelector txtTicket;
	public FontSelector txtPlayers;

	protected override void Started ()
	{
		base.Started ();

		btnTournament.AddEventListener(gameObject, "onTournamentClicked", string.Empty);

		btnInfo.AddEventListener(gameObject, "onInfo", "onSelectionChanged");
	}

	void OnEnable ()
	{
		Messenger<PR_Tournament>.AddListener ("TournamentEntered", TournamentEntered);
	}
	
	void OnDisable ()
	{
		Messenger<PR_Tournament>.RemoveListener ("TournamentEntered", TournamentEntered);
	}

	void TournamentEntered (PR_Tournament tournament)
	{
		// Matches by id, so the copy carried by the message replaces the held object before
		// redrawing.
		if (tournament.my_id == leaderboard.my_id) {
			leaderboard=tournament;
			AssignInfo();
		}


	}

	public void Initialise (PR_Tournament tournament,ToggleGroup group)
	{
		leaderboard = tournament;
		btnTournament.SetToggleGroup (group);
		btnTournament.ToggleOnOff (false);

		AssignInfo ();
	}

	public void Initialise (PR_ClanWar clan_war,ToggleGroup group)
	{
		leaderboard = clan_war;
		btnTournament.SetToggleGroup (group);
		btnTournament.ToggleOnOff (false);
		
		AssignInfo ();
	}

	void onInfo ()
	{
		Box_TournamentInfo.instance.Show (leaderboard);	
	}

	void AssignInfo()
	{
		string url = leaderboard.images.ParseString ("banner_url_500");

		imgIcon.AssignDefault (defaultImage);
		imgIcon.LoadImage (url,false);
		
		imgIconChecked.AssignDefault (defaultImage);
		imgIconChecked.LoadImage (url,false);

		// Remaining time as a signed span; the branches below pick days, hours with minutes, or
		// minutes.
		TimeSpan end = leaderboard.end_date - DateTime.UtcNow;

		int total_days = Mathf.Abs((int)end.TotalDays);
		int total_hours = Mathf.Abs((int)end.TotalHours);
		int total_min = Mathf.Abs((int)end.TotalMinutes);

		string time=string.Empty;

		// E.g. 2 d 5 h left gives "2 days", 3 h 20 min gives "3 hours 20 min", 45 min gives "45
		// minutes". After the end, Abs makes 1.5 days past read "1 days", while less than a day
		// past falls through to "0 minutes".
		if(total_days>0)
		{
			time=string.Format("{0} days",total_days);
		}else if(end.TotalHours>=1)
		{
			time=string.Format("{0} hours {1} min", Mathf.FloorToInt((float)end.TotalHours),end.Minutes);
		}else
		{
			time=string.Format("{0} minutes",Mathf.Max(0, Mathf.FloorToInt((float)end.TotalMinutes)));
		}

		if(leaderboard.started)
		{
			txtStatus.SetText(Localisation.instance.GetText("ID_EndIn")+" : "+time);
		}else if(leaderboard.completed)
		{		
			txtStatus.SetText("ID_TournamentCompleted", true);
		}else if(leaderboard.tickets_required == 0 && leaderboard.coins==0 && leaderboard.gems==0 && leaderboard.money_points==0)
		{
			txtStatus.SetText(Localisation.instance.GetText("ID_EndIn")+" : "+time);
		}else		
		{			
			txtStatus.SetText("ID_NotStartedYet", true);
		}

		// The cost shown follows the priority tickets, coins, gems, money points; e.g. 0 tickets
		// and 500 coins shows 500 even if gems are also set.
		if(leaderboard.tickets_required>0)
		{
			txtTicket.SetText(leaderboard.tickets_required.ToString());
		}
		else if(leaderboard.coins>0)
		{			
			txtTicket.SetText(leaderboard.coins.ToString());
		} else if(leaderboard.gems>0)
		{
			txtTicket.SetText(leaderboard.gems.ToString());
		}
		else if(leaderboard.money_points>0)
		{
			txtTicket.SetText(leaderboard.money_points.ToString());
		}else
		{
			txtTicket.SetText("ID_FreeEntry", true);
		}

		// All cost icons are hidden first, then the same priority turns on exactly one, or none
		// for free entry.
		objCoin01.SetActive(false);
		objGems01.SetActive(false);
		objTicket01.SetActive(false);
		objMoneyPoints01.SetActive(false);

		if(leaderboard.tickets_required>0)
		{
			objTicket01.SetActive(true);
		}
		else if(leaderboard.coins>0)
		{			
			objCoin01.SetActive(true);
		} else if(leaderboard.gems>0)
		{
			objGems01.SetActive(true);
		}
		else if(leaderboard.money_points>0)
		{
			objMoneyPoints01.SetActive(true);
		}
		
		// A players_required of 0 is shown as ~, e.g. 12/~.
		if(leaderboard.players_required==0)
			txtPlayers.SetText(string.Format("{0}/{1}",leaderboard.num_players,"~"));
		else
			txtPlayers.SetText(string.Format("{0}/{1}",leaderboard.num_players,leaderboard.players_required));
		

		
		if (leaderboard.my_id == GlobalVariables.Player.tournament_id) {
			objTick.SetActive(true);	
		}
		else{
			objTick.SetActive(false);
		}
	}

	void onTournamentClicked ()
	{
		GlobalVariables.tournament = leaderboard;

		Messenger<PR_Leaderboard>.Invoke ("onTournamentSelected", leaderboard);
	}
}
