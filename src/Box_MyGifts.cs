/*
 * Lists the player's in-game gift transactions in two tabs, sent and received, rebuilding the list
 * from the server each time a tab is chosen. Show always opens the received tab. A tab handler
 * records the direction in bSent and requests the gifts; callbackItems passes the returned array
 * to InitialiseItems, which despawns the old rows and spawns one row per transaction under
 * parentItems. OnGiftClaimed removes a claimed transaction's row without a new request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using AldaRex;

public class Box_MyGifts : HUDBox
{
    private static Box_MyGifts s_Instance = null;

    public UI_ToggleButton toggleSent;
    public UI_ToggleButton toggleReceived;

    public Transform parentItems;

    /// <summary>
    /// Direction of the list being requested; InitialiseItems reads it when the response arrives
    /// and passes it to every row.
    /// </summary>
    bool bSent = false;

    /// <summary>
    /// Rows currently spawned; each is despawned before the list is cleared or an entry removed.
    /// </summary>
    List<MyIngameGiftItem> itemsList = new List<MyIngameGiftItem>();

    public static Box_MyGifts instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_MyGifts)) as Box_MyGifts;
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

    //==================================================================================================================================
    //==================================================================================================================================
    //============================= Private Function ===================================================================================
    //==================================================================================================================================
    //==================================================================================================================================
    protected override void Started()
    {
        base.Started();

        toggleSent.AddEventListener(gameObject, "onSent");
        toggleReceived.AddEventListener(gameObject, "onReceived");
    }

    protected override void onBack()
    {
        base.onBack();

        if (GlobalVariables.lastMenu == MenuType.MyProfileMenu)
        {
            Box_MyProfileExtended.instance.Show();
        }
        else
        {
            Box_MoreProfile.instance.Show();
        }
    }

    public override void Show()
    {
        base.Show();

        onReceived();
    }

    /// <summary>
    /// Rows are matched by my_id. The removal from itemsList happens after the loop because a List
    /// cannot be changed while it is being enumerated.
    /// </summary>
    void OnGiftClaimed(PR_IngameGiftTransaction ingameGiftTransaction)
    {
        MyIngameGiftItem item = null;

        foreach (MyIngameGiftItem curItem in itemsList)
        {
            if (curItem.ingameGiftTransaction.my_id == ingameGiftTransaction.my_id)
            {
                item = curItem;
                curItem.DeSpawn();
            }
        }

        if (item != null)
        {
            itemsList.Remove(item);
        }
    }

    void InitialiseItems(JArray dataList)
    {
        foreach (MyIngameGiftItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        // An empty array leaves the list empty once the old rows are despawned.
        foreach (JObject data in dataList)
        {
            PR_IngameGiftTransaction ingameGiftTransaction = new PR_IngameGiftTransaction(data);
            MyIngameGiftItem gift = SpawnManager.instance.SpawnMyIngameGiftItem();

            gift.Initialise(ingameGiftTransaction, bSent);
            // worldPositionStays is false so the row takes the parent's layout space; position and
            // scale are then reset to their defaults.
            gift.transform.SetParent(parentItems, false);
            gift.transform.localPosition = Vector3.zero;
            gift.transform.localScale = new Vector3(1, 1, 1);
            itemsList.Add(gift);
        }
    }

    void onSent()
    {
        bSent = true;
        // true asks for the gifts the player sent; onReceived passes false.
        PR_IngameGift.GetPlayerIngameGifts(string.Empty, string.Empty, true, "updated_at", -1, 0, 20, callbackItems);
    }

    void onReceived()
    {
        bSent = false;
        PR_IngameGift.GetPlayerIngameGifts(string.Empty, string.Empty, false, "updated_at", -1, 0, 20, callbackItems);
    }

    protected virtual int callbackItems(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JArray dataList = PR_Resource.LoadJDataArray(www.text, out code);

            if (code == 200)
            {
                InitialiseItems(dataList);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            // The raw error is logged only in non-release builds, while the message box shows it
            // in every build.
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "Error", www.error);
        }

        return 0;
    }
}
