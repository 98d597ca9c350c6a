/*
 * Shows the played games that are not installed as spawned items under a parent transform.
 * Enabling the component subscribes it to the dashboard refresh event and schedules the build half
 * a second later. bInitialised stops the list from being rebuilt when the component is enabled
 * again; only a dashboard refresh clears it and forces a rebuild.
 */
using AldaRex;
using System.Collections;
using UnityEngine;

public class Box_MyGames : MonoBehaviour
{
    public RectTransform parentItems;

    protected bool bCanInitialise;
    protected bool bInitialised;
    protected ArrayList itemsList = new ArrayList();

    private static Box_MyGames s_Instance = null;
    public static Box_MyGames instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_MyGames)) as Box_MyGames;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }
    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    #region UNITY

    private void OnEnable()
    {
        bCanInitialise = true;

        PR_Events.onDashboardRefresh += onDashboardRefresh;

        onRefresh();

        // bCanInitialise is already true from OnEnable, so this delayed call only sets it again.
        Invoke("MakeCanInitialise", 0.2f);
    }

    private void OnDisable()
    {
        PR_Events.onDashboardRefresh -= onDashboardRefresh;
    }

    private void MakeCanInitialise()
    {
        bCanInitialise = true;
    }

    #endregion

    #region EVENTS

    private void onDashboardRefresh(bool val)
    {
        if (gameObject.activeSelf)
        {
            // This is cleared first so the delayed InitialiseGames really rebuilds; without it the
            // refresh would do nothing.
            bInitialised = false;
            onRefresh();
        }
    }

    #endregion

    #region REFRESH

    protected void onRefresh()
    {
        if (!bCanInitialise)
            return;

        // The build runs 0.5 s later. Several calls within that time each schedule their own
        // InitialiseGames, but after the first one sets bInitialised the rest do nothing.
        Invoke("InitialiseGames", 0.5f);
    }

    private void InitialiseGames()
    {
        // Built once only; bInitialised is never cleared here, only by a dashboard refresh, which
        // rebuilds the list.
        if (!bInitialised)
        {
            foreach (GameItem item in itemsList)
                item.DeSpawn();
            itemsList.Clear();

            // Reads PR_User.GamesPlayed directly; this class sends no request of its own.
            ArrayList games = PR_User.GamesPlayed;
            foreach (PR_Game game in games)
            {
                // Installed games are left out, so only games that were played but are not
                // installed get an item.
                if (!game.IsInstalled)
                {
                    GameItem GameItem = SpawnManager.instance.SpawnGameItem(Vector3.zero);
                    GameItem.FillData(game);
                    GameItem.transform.SetParent(parentItems, false);
                    GameItem.transform.localScale = new Vector3(1, 1, 1);
                    itemsList.Add(GameItem);
                }
            }
            bInitialised = true;
        }
    }

    #endregion
}
