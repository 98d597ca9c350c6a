/*
 * Shows a paged leaderboard of players sorted by one of two custom-data fields, with ten rows per
 * page. Toggles switch the field, and buttons refresh the list or change the page. State lives in
 * curLeaderboardPageIndex, which picks the field, and curPageIndex, the zero-based page. Every
 * change calls LoadLeaderboard, whose reply goes to callbackItems, which replaces the spawned rows
 * and updates the page and score texts. Paging wraps around a fixed maxPage count.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using AldaRex;

public class LeaderboardsMenu : Menu
{
	public Transform 		parentItems;

	public UI_ToggleButton toggleRankPoints;
	public UI_ToggleButton toggleWinRates;

	public UI_Button btnRefresh;
	public UI_Button btnPreviousPage;
	public UI_Button btnNextPage;
	
	public FontSelector txtTitle;
	public FontSelector txtPageInfo;
	public FontSelector txtYourScore;

	public Sprite 		defaultSprite;

	/// <summary>
	/// Selects the field: 0 means gift_points and any other value means rank_points, a split shared
	/// by LoadLeaderboard, UpdatePageInfo and callbackItems.
	/// </summary>
	int curLeaderboardPageIndex = 0;
	int curPageIndex = 0;

	PR_Leaderboard 		curLeaderboard = new PR_Leaderboard();
	bool bLeaderboardsLoaded = false;
	protected ArrayList itemsList = new ArrayList();
	int maxPage = 10;

	public LeaderboardsMenu ()
	{
	}

	protected override void Started()
	{
		base.Started();

		toggleRankPoints.AddEventListener(this.gameObject, "onToggleRankPoints");
		toggleWinRates.AddEventListener(this.gameObject, "onToggleWinRates");

		btnRefresh.AddEventListener(this.gameObject, "onRefresh", "onSelectionChanged");
		btnPreviousPage.AddEventListener(this.gameObject, "onPreviousPage", "onSelectionChanged");
		btnNextPage.AddEventListener(this.gameObject, "onNextPage", "onSelectionChanged");
	}

	protected override void onBack()
	{
		foreach(LeaderboardItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
		MainMenuManager.instance.CreateBox(MenuType.MainMenu);
	}

	

	public override void SetupMenu()
	{
		base.SetupMenu();

		// Resets the field to 0 but keeps curPageIndex, so reopening the menu requests the page
		// last viewed.
		curLeaderboardPageIndex = 0;
		LoadLeaderboard(curLeaderboardPageIndex);

		toggleRankPoints.ToggleOnOff(true);
		UpdatePageInfo();
	}

	private void onLeaderboardInfo()
	{
		DestroyMenu();
		Box_LeaderboardInfo.instance.Show(curLeaderboard);
	}

	private void onToggleRankPoints()
	{
		// rank points
		curPageIndex = 0;
		// Index 0 makes LoadLeaderboard request the gift_points field.
		curLeaderboardPageIndex = 0;
		LoadLeaderboard(0);
	}

	private void onToggleWinRates()
	{
		// win rates
		curPageIndex = 0;
		curLeaderboardPageIndex = 1;
		LoadLeaderboard(1);
	}

	/// <summary>
	/// Fetches ten rows of page curPageIndex, sorted by gift_points for index 0 and rank_points
	/// otherwise, and hands the reply to callbackItems.
	/// </summary>
	private void LoadLeaderboard(int leaderboardIndex)
	{
		// gift points
		if(leaderboardIndex == 0) PR_Leaderboard.GetSortedPlayersCustomData("gift_points", false, curPageIndex, 10, callbackItems);
		else PR_Leaderboard.GetSortedPlayersCustomData("rank_points", false, curPageIndex, 10, callbackItems);

	}


	private void onPreviousPage()
	{
		curPageIndex --;
		// With maxPage at 10, stepping back from page 0 wraps to page 9, which is shown as "Page
		// 10/10".
		if(curPageIndex < 0) curPageIndex = maxPage - 1;
		LoadLeaderboard(curLeaderboardPageIndex);
		UpdatePageInfo();
	}

	private void onNextPage()
	{
		curPageIndex ++;

		// Stepping forward from page 9 wraps to page 0, because the page count is fixed and never
		// read from the server.
		if(curPageIndex >= maxPage) curPageIndex = 0;
		LoadLeaderboard(curLeaderboardPageIndex);
		UpdatePageInfo();
	}

	private void onRefresh()
	{
		// The busy indicator shown here is hidden at the top of callbackItems.
		BusyIndicatorBox.instance.Show();
		foreach(LeaderboardItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
		LoadLeaderboard(curLeaderboardPageIndex);
	}

	private void UpdatePageInfo()
	{
		// curPageIndex is zero-based, so index 2 displays "Page 3/10".
		txtPageInfo.SetText("Page " + (curPageIndex + 1) + "/" + maxPage, true);
		
		if(curLeaderboardPageIndex == 0)
		{
			txtYourScore.SetText("Your Scores : " + PR_Utility.ParseString(GlobalVariables.Player.custom_data, "gift_points",	false), true);
		}
		else
		{
			txtYourScore.SetText("Your Rank Points : " + PR_Utility.ParseString(GlobalVariables.Player.custom_data, "rank_points",	false), true);
		}
	}
	
	protected virtual int callbackItems(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error)) 
		{
			
			JObject response = new JObject();
			int code = -1;
			// A reply that is not valid JSON or has no code field leaves code at -1 and falls
			// through to the error box.
			try{
				response = JObject.Parse(www.text);

				if(response != null && response["code"] != null)
				{
					code = PR_Utility.ParseInt(response, "code");
				}
			}
			catch(System.Exception ex)
			{
				
			}
			if(code == 200)
			{
				
				// Old rows are despawned only when the reply succeeds, so a failed request leaves
				// the previous page visible.
				foreach(LeaderboardItem item in itemsList)
				{
					item.DeSpawn();
				}
				itemsList.Clear();
				
				// Rows are numbered from curPageIndex * 10, which matches the ten rows requested
				// per page.
				int index = curPageIndex * 10;
				JArray arr = PR_Resource.LoadJDataArray(www.text, out code);
				
				UpdatePageInfo();
				
				foreach(JObject source in arr)
				{
					LeaderboardItem item = SpawnManager.instance.SpawnLeaderboardItem();
					PR_Player data = new PR_Player(source);
					
					if(curLeaderboardPageIndex == 0)
					{
						// Index counts from the page's first row, so page 2 starts at #11.
						item.Initialise(index, data, "gift_points");
					}
					else
					{
						item.Initialise(index, data, "rank_points");
					}
					
					item.transform.SetParent(parentItems, false);
					item.transform.localScale = new Vector3(1, 1, 1);
					item.transform.localPosition = Vector3.zero;
					itemsList.Add(item);
					
					index ++;
					
				}
			}
			else
			{
				UI_MessageBox.instance.Show(this.gameObject, "Error", www.text);
			}
		} 
		else 
		{
			UI_MessageBox.instance.Show(this.gameObject, "Error", www.error);
		}
		return 0;
	}
}
