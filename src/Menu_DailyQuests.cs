/*
 * Lists the daily quests and shows a countdown, updated once a second, to the next quest set.
 * SetupMenu sets the countdown target, draws quests from GlobalVariables.dataArrayDailyQuests when
 * it has entries or else requests them, and starts ReduceTime repeating. onBack cancels that
 * repeat before destroying the menu. A successful response redraws the rows and replaces the
 * cache.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_DailyQuests : Menu
{
    #region PUBLIC_VARIABLES

    public Transform parentItems;
    public FontSelector txtNextQuest;

    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Countdown target: 23:00 local time on the day SetupMenu ran.
    /// </summary>
    DateTime remainingTime;

    List<DailyQuestItem> itemsList = new List<DailyQuestItem>();

    #endregion PRIVATE_VARIABLES

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        // Stops the ReduceTime repeat started in SetupMenu.
        CancelInvoke();

        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region UNITY_CALLBACKS

    protected override void Started()
    {
        base.Started();

        // Requests the first 20 quests sorted by index without a busy indicator, separately from
        // the cache check in SetupMenu.
        PR_DailyQuest.GetQuests("index", 1, 0, 20, callbackQuests);
    }

    #endregion UNITY_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        DateTime time = DateTime.Now.Date;
        // DateTime.Now.Date already has a zero time of day, so this yields the same midnight
        // value.
        DateTime today = new DateTime(time.Year, time.Month, time.Day);

        // For example, at 09:30 the target is 23:00 the same day.
        DateTime remainingTime = today.AddHours(23);
        this.remainingTime = remainingTime;

        if (GlobalVariables.dataArrayDailyQuests.Count > 0)
        {
            LoadFromCache(GlobalVariables.dataArrayDailyQuests);
        }
        else
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_DailyQuest.GetQuests("index", 1, 0, 20, callbackQuests);
        }

        // Fires at once and then every second. The target never moves, so each tick only reformats
        // the time left.
        InvokeRepeating("ReduceTime", 0f, 1f);
    }

    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS 

    /// <summary>
    /// Shows the time left until the target each tick.
    /// </summary>
    void ReduceTime()
    {
        txtNextQuest.SetText(string.Format("New Quests available in\n{0}", remainingTime.toHumanReadableTimeLeft()), true);
    }

    #endregion

    #region CALLBACKS

    protected virtual int callbackQuests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatus = -1;
            JArray dataArray = PR_Resource.LoadJDataArray(www.text, out nStatus);

            if (nStatus == 200)
            {
                LoadFromCache(dataArray);
                // Replacing the cache lets the next visit draw without a request.
                GlobalVariables.dataArrayDailyQuests = dataArray;
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();

            // Showing an message box...
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
        }

        return 0;
    }
    /// <summary>
    /// Despawns the current rows, then spawns one DailyQuestItem per record under parentItems with
    /// default position and scale.
    /// </summary>
    void LoadFromCache(JArray dataList)
    {
        // Deleting the items...
        foreach (DailyQuestItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        foreach (JObject jRecord in dataList)
        {
            PR_DailyQuest record = new PR_DailyQuest(jRecord);

            DailyQuestItem questItem = SpawnManager.instance.SpawnDailyQuestItem();
            questItem.Initialise(record);

            questItem.transform.SetParent(parentItems, false);
            questItem.transform.localPosition = Vector3.zero;
            questItem.transform.localScale = new Vector3(1f, 1f, 1f);

            itemsList.Add(questItem);
        }
    }

    #endregion CALLBACKS
}
