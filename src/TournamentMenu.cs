/*
 * Shows server leaderboards for tournaments, clan wars and boss fights, ten rows per page.
 * SetupMenu asks for the leaderboard list once; callbackLeaderboards appends it to
 * GlobalVariables.leaderboardsList and opens the first one. LoadLeaderboard requests one page for
 * the selected leaderboard according to its category, and callbackItems replaces the spawned rows
 * under parentItems. curLeaderboardPageIndex picks the leaderboard and curPageIndex picks the page
 * within it, while maxPage is taken from the count the server reports. The arrow buttons wrap
 * around at both ends.
 */
using System.Collections;
using AldaRex;

public class TournamentMenu : Menu
{
	public UnityEngine.Transform parentItems;

	public UI_Button btnLeaderboardInfo;
	public UI_Button btnRefresh;
	public UI_Button btnPrevious;
	public UI_Button btnNext;
	public UI_Button btnPreviousPage;
	public UI_Button btnNextPage;
	public FontSelector txtTitle;
	public FontSelector txtPageInfo;
	public FontSelector txtYourRank;
	public FontSelector txtYourScore;
	public UI_Image iconLeaderboard;
	public UnityEngine.Sprite defaultSprite;
	
	/// <summary>
	/// Zero-based page within the current leaderboard; it is sent to the server as the page number
	/// and reset to 0 whenever the leaderboard changes.
	/// </summary>
	private int curPageIndex;
	/// <summary>
	/// Page total, set only in callbackItems from the server count, so it is 0 until the first page
	/// arrives.
	/// </summary>
	private int maxPage;
	private bool bLeaderboardsLoaded;
	private PR_Leaderboard curLeaderboard							= new PR_Leaderboard();
	/// <summary>
	/// Index into GlobalVariables.leaderboardsList; -1 means no leaderboard has been loaded yet.
	/// </summary>
	private int curLeaderboardPageIndex								= -1;
	/// <summary>
	/// Rows currently spawned for the shown page; each must be despawned before the list is cleared
	/// or replaced.
	/// </summary>
	protected ArrayList itemsList									= new ArrayList();
	
	protected override void Started ()
	{
		base.Started();
		// Each button routes its click to the method of the same name on this object.
		btnLeaderboardInfo.AddEventListener 		(gameObject, "onLeaderboardInfo", 	"onSelectionChanged");
		btnRefresh.AddEventListener 				(gameObject, "onRefresh", 				"onSelectionChanged");
		btnPrevious.AddEventListener 				(gameObject, "onPrevious", 				"onSelectionChanged");
		btnNext.AddEventListener 					(gameObject, "onNext", 					"onSelectionChanged");
		btnPreviousPage.AddEventListener 			(gameObject, "onPreviousPage", 			"onSelectionChanged");
		btnNextPage.AddEventListener 				(gameObject, "onNextPage", 				"onSelectionChanged");
	}
	
	protected override void onBack ()
	{
		// Rows go back to the spawn pool before the main menu is built.
		foreach (LeaderboardItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear ();
		MainMenuManager.instance.CreateBox (MenuType.MainMenu);
	}
	
	public override void SetupMenu()
	{
		base.SetupMenu();
		UnityEngine.Debug.Log ("Showing Leaderboards Menu");
		UpdatePageInfo();
		txtYourRank.SetText("---", true);
		txtYourScore.SetText("---", true);
		
		iconLeaderboard.AssignDefault(defaultSprite);
		
		// The request is made only once per menu instance; the list lives in GlobalVariables, so
		// later visits reuse it.
		if (!bLeaderboardsLoaded)
		{
			PR_Combinations.GetAllLeaderboards ("all", callbackLeaderboards);
		}
		
		// When the list is already filled, the first leaderboard opens at once instead of waiting
		// for callbackLeaderboards.
		if (GlobalVariables.leaderboardsList.Count > 0)
		{
			LoadLeaderboard (0);
		}
	}
	
	void onLeaderboardInfo()
	{
		DestroyMenu();
		Box_LeaderboardInfo.instance.Show (curLeaderboard);
	}
	
	void onRefresh()
	{
		// The busy indicator is hidden again in callbackItems.
		BusyIndicatorBox.instance.Show();
		foreach (LeaderboardItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear ();
		LoadLeaderboard (curLeaderboardPageIndex);
	}
	
	void onPrevious()
	{
		curPageIndex = 0;
		curLeaderboardPageIndex --;
		// Wraps to the last leaderboard: with 3 leaderboards, index 0 becomes -1 and then 2.
		if (curLeaderboardPageIndex < 0)
		{
			curLeaderboardPageIndex = GlobalVariables.leaderboardsList.Count-1;
		}
		LoadLeaderboard (curLeaderboardPageIndex);
		UpdatePageInfo();
	}
	
	void onNext()
	{
		curPageIndex = 0;
		curLeaderboardPageIndex ++;
		// Wraps to the first leaderboard: with 3 leaderboards, index 2 becomes 3 and then 0.
		if (curLeaderboardPageIndex >= GlobalVariables.leaderboardsList.Count)
		{
			curLeaderboardPageIndex = 0;
		}
		LoadLeaderboard (curLeaderboardPageIndex);
		UpdatePageInfo();
	}
	
	void onPreviousPage()
	{
		curPageIndex --;
		if (curPageIndex < 0)
		{
			// Going back from the first page lands on the last one: with maxPage 3, page 0 becomes
			// 2.
			curPageIndex = maxPage-1;
		}
		LoadLeaderboard (curLeaderboardPageIndex);
		UpdatePageInfo();
	}
	
	void onNextPage()
	{
		curPageIndex ++;
		if (curPageIndex >= maxPage)
		{
			curPageIndex = 0;
		}
		LoadLeaderboard (curLeaderboardPageIndex);
		UpdatePageInfo();
	}
	
	private void UpdatePageInfo()
	{
		// Shown one-based, so curPageIndex 0 with maxPage 3 reads "Page 1/3".
		txtPageInfo.SetText (string.Format("Page {0}/{1}", curPageIndex+1, maxPage), true);
	}
	
	protected virtual void LoadLeaderboard (int index)
	{
		bool refreshItems = false;
		if (curLeaderboardPageIndex != index)
		{
			refreshItems = true;
		}
		
		curLeaderboardPageIndex = index;
				
		{			
			curLeaderboard = (PR_Leaderboard)GlobalVariables.leaderboardsList[curLeaderboardPageIndex];
			UnityEngine.Debug.Log ("Page No : " + curPageIndex);
			// The category picks the service to ask for ten rows from page curPageIndex, and
			// callbackItems handles the reply; a category not listed here sends no request.
			switch (curLeaderboard.category)
			{
			case "tournament":
				PR_Tournament.LoadLeaderboard (curLeaderboard.my_id, "", curPageIndex, 10, callbackItems);
				break;
			case "clan_war":
				PR_ClanWar.LoadLeaderboard (curLeaderboard.my_id, "", curPageIndex, 10, callbackItems);
				break;
			case "boss_fight":
				PR_BossFight.LoadLeaderboard (curLeaderboard.my_id, "", curPageIndex, 10, callbackItems);
				break;
			}
		}
		txtTitle.SetText (curLeaderboard.localised_title, true);
		iconLeaderboard.AssignDefault(defaultSprite);
		
		// The icon image is used when present, and the banner image is the fallback when the icon
		// field is empty.
		string imageURL = PR_Utility.ParseString (curLeaderboard.images, "icon_url_300");
		
		if (imageURL == string.Empty)
		{
			imageURL = PR_Utility.ParseString (curLeaderboard.images, "banner_url_300");
		}
		
		iconLeaderboard.LoadImage (imageURL, false, null);
	}
	
	/// <summary>
	/// Shows the player's own score and rank as "rank/total" after a 200 reply. On any other code
	/// it shows the raw reply, and on a network error it also hides the busy indicator.
	/// </summary>
	protected virtual int callbackRank (UnityEngine.WWW www)
	{		
		if (string.IsNullOrEmpty(www.error))
		{
			int code 						= -1;
			Newtonsoft.Json.Linq.JObject result 	= PR_Resource.LoadJData(www.text, out code);
			if (code == 200)
			{
				int score					= PR_Utility.ParseInt (result, "score");
				int total					= PR_Utility.ParseInt (result, "total");
				int rank					= PR_Utility.ParseInt (result, "rank");
				
				txtYourScore.SetText (Localisation.instance.GetText ("ID_YourScore") + " : " + score, false);
				txtYourRank.SetText (Localisation.instance.GetText ("ID_YourRank") + " : " + rank + "/" + total, false);
			}
			else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			if (!PR_Config.bReleaseVersion)
			{
				UnityEngine.Debug.Log (www.error);
			}
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
		}
		
		return 0;
	}
	
	protected virtual int callbackLeaderboards (UnityEngine.WWW www)
	{		
		// The indicator is hidden first so that every outcome below clears it.
		BusyIndicatorBox.instance.Hide();

		if (string.IsNullOrEmpty(www.error))
		{
			Newtonsoft.Json.Linq.JObject root		= new Newtonsoft.Json.Linq.JObject();
			int code 						= -1;
			// A reply that is not valid JSON is ignored here and leaves code at -1, so the raw
			// text is shown as an error below.
			try
			{
				root = Newtonsoft.Json.Linq.JObject.Parse(www.text);
				if (root != null && root["code"] != null)
				{
					code 					= PR_Utility.ParseInt (root, "code");
				}
			}
			catch (System.Exception e)
			{
				
			}
			if (code == 200)
			{
				Newtonsoft.Json.Linq.JArray dataArray 	= PR_Utility.ParseArray (root, "tournaments");
				Newtonsoft.Json.Linq.JArray clanWarsArray 	= PR_Utility.ParseArray (root, "clan_wars");
				Newtonsoft.Json.Linq.JArray bossFightsArray 	= PR_Utility.ParseArray (root, "boss_fights");
				
				// Tournaments are appended first, then clan wars, then boss fights, so index 0 is
				// the first tournament when any exist.
				foreach (Newtonsoft.Json.Linq.JObject item in dataArray)
				{
					PR_Leaderboard leaderboard		= new PR_Leaderboard (item);
					GlobalVariables.leaderboardsList.Add (leaderboard);
				}
				
				foreach (Newtonsoft.Json.Linq.JObject item in clanWarsArray)
				{
					PR_Leaderboard leaderboard		= new PR_Leaderboard (item);
					GlobalVariables.leaderboardsList.Add (leaderboard);
				}
				
				foreach (Newtonsoft.Json.Linq.JObject item in bossFightsArray)
				{
					PR_Leaderboard leaderboard		= new PR_Leaderboard (item);
					GlobalVariables.leaderboardsList.Add (leaderboard);
				}
				
				// Only the first successful load opens leaderboard 0 automatically.
				if (!bLeaderboardsLoaded)
				{
					bLeaderboardsLoaded = true;
					if (GlobalVariables.leaderboardsList.Count > 0)
					{
						LoadLeaderboard (0);
					}
				}
			}
			else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
		}
		
		return 0;
	}
	
	protected virtual int callbackItems (UnityEngine.WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if (string.IsNullOrEmpty(www.error))
		{
			Newtonsoft.Json.Linq.JObject root						= new Newtonsoft.Json.Linq.JObject();
			int code 						= -1;
			try
			{
				root = Newtonsoft.Json.Linq.JObject.Parse(www.text);
				if (root != null && root["code"] != null)
				{
					code 					= PR_Utility.ParseInt (root, "code");
				}
			}
			catch (System.Exception e)
			{
				
			}
			
			// Old rows are despawned only on success, so a failed page keeps the previous rows on
			// screen.
			if (code == 200)
			{
				foreach (LeaderboardItem item in itemsList)
				{
					item.DeSpawn();
				}
				itemsList.Clear ();
								
				// Rank number of the first row on this page: page index 2 starts at 20.
				int index									= curPageIndex * 10;
				
				Newtonsoft.Json.Linq.JArray dataArray 	= PR_Utility.ParseArray (root, "message");
				int count 								= PR_Utility.ParseInt (root, "count");
				// Rounds up to whole pages of ten: a count of 25 gives 34/10 = 3 pages, and a
				// count of 0 gives 0.
				maxPage									= (count + 9)/10;
				UpdatePageInfo();
				
				foreach(Newtonsoft.Json.Linq.JObject item in dataArray)
				{
					string category 			= PR_Utility.ParseString (item, "category");
					LeaderboardItem goItem			= SpawnManager.instance.SpawnLeaderboardItem();
					// A row whose category is not listed is still spawned and numbered but left
					// uninitialised.
					switch (category)
					{
					case "tournament":
						PR_TournamentScore score	= new PR_TournamentScore (item);
						goItem.Initialise		(index,score);
						break;
					case "clan_war":
						PR_ClanWarScore clanWarScore	= new PR_ClanWarScore (item);
						goItem.Initialise		(index,clanWarScore);
						break;
					case "boss_fight":
						PR_BossFightScore bossFightScore	= new PR_BossFightScore (item);
						goItem.Initialise		(index,bossFightScore);
						break;
					}
					
					// Passing false makes the row take its layout from parentItems rather than
					// keep its world position, and scale and position are then reset so pooled
					// rows start clean.
					goItem.transform.SetParent 				(parentItems, false);
					goItem.transform.localScale = new UnityEngine.Vector3 (1,1,1);
             		goItem.transform.localPosition = UnityEngine.Vector3.zero;
					
					itemsList.Add (goItem);
					index++;
				}
			}
			else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
		}
		
		return 0;
	}
}
