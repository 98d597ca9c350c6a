/*
 * Lists the player's gifts as spawned ClaimedGiftItem rows under spawnPoint. Each Show requests
 * the gifts from the server behind the busy indicator. callbackGifts then replaces the previous
 * rows with one row per returned entry. Rows are tracked in itemList so that the next successful
 * reply can despawn them.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_Gifts : HUDBox
{
    private static Box_Gifts s_Instance = null;

    public RectTransform spawnPoint;

    /// <summary>
    /// Holds the ClaimedGiftItem rows currently spawned; every element is cast to ClaimedGiftItem
    /// when it is despawned.
    /// </summary>
    private ArrayList itemList = new ArrayList();


    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_Gifts instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Gifts)) as Box_Gifts;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    #region Initialisation
    protected override void Started()
    {
        base.Started();
    }

    public override void Show()
    {
        base.Show();

        BusyIndicatorBox.instance.Show();
        PR_Gift.GetPlayerGifts(0, 20, callbackGifts);
    }
    #endregion


    int callbackGifts(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            JArray collection = PR_Resource.LoadJDataArray(www.text, out responseCode);
            if (responseCode == 200)
            {
                // Old rows are removed only after a 200 reply, so an error leaves the previous
                // list on screen.
                foreach (ClaimedGiftItem script in itemList)
                {
                    script.DeSpawn();
                }
                itemList.Clear();

                foreach (JObject jdata in collection)
                {
                    // Each array entry carries the gift under its gift field, which is turned into
                    // a Hashtable for PR_Gift.
                    PR_Gift gift = new PR_Gift(PR_Utility.ParseHashtable(jdata, "gift"));
                    ClaimedGiftItem script = SpawnManager.instance.SpawnClaimedGiftItem();
                    // Passing false keeps local values instead of the world position, and scale
                    // and position are then reset to one and zero so that every row starts the
                    // same way under the spawn point.
                    script.transform.SetParent(spawnPoint, false);
                    script.transform.localScale= new Vector3(1f, 1f, 1f);
                    script.transform.localPosition = new Vector3(0, 0, 0f);
                    script.Initialise(gift);

                    itemList.Add(script);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        return 0;
    }
}
