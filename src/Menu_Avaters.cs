/*
 * Shows the list of avaters as spawned rows under parentItems. SetupMenu uses the array cached in
 * GlobalVariables.dataArrayAvaters when it has entries, and otherwise requests up to 50 records
 * sorted by index. A successful response both draws the rows and fills that cache, so later visits
 * skip the request. Clicking a row replaces this menu with the avater details menu.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections.Generic;
using UnityEngine;

public class Menu_Avaters : Menu
{
    #region PUBLIC_VARIABLES

    public Transform parentItems;

    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    List<AvaterItem> itemsList = new List<AvaterItem>();

    #endregion PRIVATE_VARIABLES

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        // An empty cache, as on a first visit, triggers the request instead.
        if (GlobalVariables.dataArrayAvaters.Count > 0)
        {
            LoadFromCache(GlobalVariables.dataArrayAvaters);
        }
        else
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Avater.GetAvaters("index", 1, 0, 50, callbackItems);
        }
    }

    #endregion PUBLIC_METHODS

    #region CALLBACKS

    void OnAvaterItemClicked(AvaterItem avaterItem)
    {
       // Only swaps menus; the details menu takes its avater from GlobalVariables.avater.
       DestroyMenu();
       MainMenuManager.instance.CreateBox(MenuType.AvaterDetailsMenu);
    }

    protected virtual int callbackItems(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatus = -1;
            JArray dataArray = PR_Resource.LoadJDataArray(www.text, out nStatus);

            if (nStatus == 200)
            {
                LoadFromCache(dataArray);
                // Cached after drawing, so the next SetupMenu can draw without a request.
                GlobalVariables.dataArrayAvaters = dataArray;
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
    /// Despawns the existing rows before building one AvaterItem per record, so calling it again
    /// does not stack rows.
    /// </summary>
    void LoadFromCache(JArray dataList)
    {
        // Deleting the items...
        foreach (AvaterItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        foreach (JObject jAvater in dataList)
        {
            PR_Avater avater = new PR_Avater(jAvater);

            AvaterItem avaterItem = SpawnManager.instance.SpawnAvaterItem();
            avaterItem.Initialise(avater);

            avaterItem.transform.SetParent(parentItems, false);
            avaterItem.transform.localPosition = Vector3.zero;
            avaterItem.transform.localScale = new Vector3(1f, 1f, 1f);

            itemsList.Add(avaterItem);
        }
    }

    #endregion CALLBACKS
}
