/*
 * Menu that fetches and shows either the global leaderboard or the Facebook-friend leaderboard.
 * SetupMenu always starts on the global board. Each toggle requests its board only when it differs
 * from GlobalVariables.lastLeaderboardType, while refresh reloads whichever board was last
 * recorded. Every request ends in a callback that hands the response to ShowLeaderboardDatas,
 * which hides the busy indicator, despawns the old items and toggles the no-data text. Back
 * destroys the current box and restores the previous menu from GlobalVariables.lastMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using UnityEngine.SceneManagement;

public class LeaderboardMenu : Menu
{
	public static LeaderboardMenu instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(LeaderboardMenu)) as LeaderboardMenu;

				if (s_Instance == null)
				{
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static LeaderboardMenu s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
    }


    public RectTransform parentItems;

    public UI_Button btnRefresh;

    public UI_ToggleButton btnGlobal;

    public UI_ToggleButton btnFacebook;

    public GameObject txtDataNotAvailable;

    /// <summary>
    /// ClearItems and ShowLeaderboardDatas despawn the items tracked here. ClearItems needs the
    /// list to exist, and SetupMenu creates it.
    /// </summary>
    ArrayList itemsList;

    LeaderboardType leaderboardType;
    
    Vector3 SpawnStartPoint;


    protected override void Started()
    {
        btnRefresh.AddEventListener(this.gameObject, "onRefresh", "onSelectionChanged");

        btnGlobal.AddEventListener(this.gameObject, "onGlobal", string.Empty);

        btnFacebook.AddEventListener(this.gameObject, "onFacebook", string.Empty);

        // The no-data text starts visible and is hidden only when a response holds at least one
        // entry.
        txtDataNotAvailable.SetActive(true);

    }

    protected override void onBack()
    {
        base.onBack();

        // The previous screen is rebuilt from lastMenu. The boss fight details box needs the
        // stored boss fight; every other menu goes through CreateBox.
        MainMenuManager.instance.DestroyBox();

        if (GlobalVariables.lastMenu == MenuType.BossFightMenu)
        {
            Box_BossFightDetails.instance.Show(GlobalVariables.bossFight);
        }
        else
        {
            MainMenuManager.instance.CreateBox(GlobalVariables.lastMenu);
        }

        Deactivate();
    }

    void onRefresh()
    {
        LoadLeaderboardData(GlobalVariables.lastLeaderboardType);
    }

    void onGlobal()
    {
        leaderboardType = LeaderboardType.Global;

        // Tapping the board already shown sends nothing. The type is recorded right after the
        // request, so another tap on the same toggle is ignored.
        if (leaderboardType != GlobalVariables.lastLeaderboardType)
        {
            PR_LevelScore.GetScores(ScoreType.Global, "all", string.Empty, -1, 1, 20, callbackGlobal);
            
            GlobalVariables.lastLeaderboardType = leaderboardType;
        }
    }

    void onFacebook()
    {
        leaderboardType = LeaderboardType.Friends;

        if (leaderboardType != GlobalVariables.lastLeaderboardType)
        {
            PR_LevelScore.GetScores(ScoreType.Facebook, "all", PR_Profile.Friends, -1, 1, 20, callbackFriends);
            GlobalVariables.lastLeaderboardType = leaderboardType;
        }

    }

    int callbackGlobal(WWW www)
    {
        ShowLeaderboardDatas(www.text);
        return 0;
    }

    int callbackLocal(WWW www)
    {
        ShowLeaderboardDatas(www.text);
        return 0;
    }


    int callbackFriends(WWW www)
    {
        ShowLeaderboardDatas(www.text);
        return 0;
    }

    void ShowLeaderboardDatas(string strContent)
    {
        BusyIndicatorBox.instance.Hide();

        int httpCode = -1;
        ArrayList dataList = PR_Resource.LoadDataArray(strContent, out httpCode);

        // A response that fails to parse leaves the old items and the no-data text as they were.
        if (dataList != null)
        {
            if (itemsList == null)
            {
                itemsList = new ArrayList();
            }
            else
            {
                foreach (LeaderboardItem target in itemsList)
                    target.DeSpawn();

                itemsList.Clear();
            }

            // Example: an empty array shows the no-data text, and one or more entries hide it.
            if (dataList.Count > 0)
            {
                txtDataNotAvailable.SetActive(false);
            }
            else
            {
                txtDataNotAvailable.SetActive(true);
            }
        }
    }

    public override void SetupMenu()
    {
        base.SetupMenu();

        if (itemsList == null)
            itemsList = new ArrayList();

        BusyIndicatorBox.instance.Show();

        leaderboardType = LeaderboardType.Global;
        GlobalVariables.lastLeaderboardType = leaderboardType;

        PR_LevelScore.GetScores(ScoreType.Global, "all", string.Empty, -1, 1, 20, callbackGlobal);
    }

    /// <summary>
    /// The parameter shadows the field, so this records the type globally without changing
    /// leaderboardType.
    /// </summary>
    void LoadLeaderboardData(LeaderboardType leaderboardType)
    {
        BusyIndicatorBox.instance.Show();

        GlobalVariables.lastLeaderboardType = leaderboardType;

        if (leaderboardType == LeaderboardType.Global)
        {
            PR_LevelScore.GetScores(ScoreType.Global, "all", string.Empty, -1, 1, 20, callbackGlobal);
        }
        else
        {
            PR_LevelScore.GetScores(ScoreType.Facebook, "all", PR_Profile.Friends, -1, 1, 20, callbackFriends);
        }
    }


    void CreateItems(IEnumerable results)
    {
        ClearItems();

        // With this count at zero, the method shows the no-data text after clearing the items.
        int capLeaderboardDisplay = 0;

        if (capLeaderboardDisplay > 0)
        {
            txtDataNotAvailable.SetActive(false);
        }
        else
        {
            this.txtDataNotAvailable.SetActive(true);
        }


    }

    void ClearItems()
    {
        foreach (LeaderboardItem item in itemsList)
            item.DeSpawn();

        itemsList.Clear();
    }
}

/// <summary>
/// Values stored in GlobalVariables.lastLeaderboardType to tell which board is shown.
/// </summary>
public enum LeaderboardType
{
    Global,
    Friends,
}
