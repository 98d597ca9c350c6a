/*
 * Lists other games from an advertisement feed, leaving out any that are already installed.
 * Opening the box shows a busy indicator and requests the feed. The callback hides the indicator,
 * then either shows a connection error on failure or fills lstData and reloads the scroller. Back
 * returns to the main menu.
 */
using System.Collections;
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_MoreGames : HUDBox
{
    static Box_MoreGames s_Instance = null;
    public static Box_MoreGames instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (Box_MoreGames)FindObjectOfType(typeof(Box_MoreGames));
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public Transform parentItem;
    public ArrayList itemList;

    protected override void Started()
    {
        itemList = new ArrayList();
    }

    public override void Show()
    {
        base.Show();

        BusyIndicatorBox.instance.Show();
        PR_Advertisement.LoadAdvertisements(callbackAdvertisements);
    }
    protected override void onBack()
    {
        base.onBack();

        MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }
    int callbackAdvertisements(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        // On a transport error, lstData is left as it was and no reload happens.
        if (!string.IsNullOrEmpty(www.error))
        {
            UI_MessageBox.instance.Show(this.gameObject,
                "ID_Error",
                "ID_ConnectionError",
                MessageBoxType.OK, 1, true);

            return 0;
        }

        int responseCode = -1;
        Newtonsoft.Json.Linq.JArray jData = PR_Resource.LoadJDataArray(www.text, out responseCode);
        
        // lstData is emptied before the code check, but the scroller is reloaded only for 200, so
        // other codes leave the shown rows in place until the next reload.
        lstData.Clear();
        if (responseCode == 200)
        {
            foreach (Newtonsoft.Json.Linq.JObject jsonItem in jData)
            {
                PR_Advertisement item = new PR_Advertisement(jsonItem);
                // Installed titles are skipped, so the list shows only games the player does not
                // have.
                if (!item.IsInstalled)
                {
                    lstData.Add(item);
                }
            }

            // Show the more game list
            scroller.ReloadData(0f);
        }
        return 0;
    }

    protected override void OnScriptEnable()
    {
    }

    protected override void OnScriptDisable()
    {
    }
}
