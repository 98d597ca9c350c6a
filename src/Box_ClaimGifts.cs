/*
 * Lists configured gifts under two tabs. One tab shows gifts whose type contains "ph_bill"; the
 * other shows every gift whose type does not. Show and both toggles call InitialiseData, which
 * fetches gift data once, despawns the previous items and spawns a GiftItem for each matching gift
 * under parentItem.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_ClaimGifts : HUDBox
{
    private static Box_ClaimGifts s_Instance = null;

    public Transform parentItem;
    private ArrayList itemList = new ArrayList();

    public UI_ToggleButton toggleLocal;
    public UI_ToggleButton toggleInternational;

    /// <summary>
    /// Gift data cached from the configuration manager.
    /// </summary>
    private JArray dataList = new JArray();

    /// <summary>
    /// Defaults to true, so a Show before any toggle press lists the "ph_bill" gifts.
    /// </summary>
    private bool bLocal = true;

    public static Box_ClaimGifts instance
    { get {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ClaimGifts)) as Box_ClaimGifts;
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

    protected override void Started()
    {
        base.Started();

        toggleLocal.AddEventListener(gameObject, "onLocal");
        toggleInternational.AddEventListener(gameObject, "onInternational");
    }

    private void onLocal()
    {
        bLocal = true;
        InitialiseData();
    }
    private void onInternational()
    {
        bLocal = false;
        InitialiseData();
    }

    private void InitialiseData()
    {
        // Fetched only while the cache is empty, so an empty result is requested again on the next
        // call.
        if (dataList.Count <= 0)
            dataList = ConfigurationsManager.instance.GetGifts();

        foreach (GiftItem obj in itemList)
            obj.DeSpawn();
        // Old items are despawned and the list cleared before respawning, so switching tabs never
        // duplicates entries.
        itemList.Clear();

        foreach (Newtonsoft.Json.Linq.JObject gitem in dataList)
        {
            PR_Gift gift = new PR_Gift(gitem);

            if (bLocal)
            {
                // Substring match, so any type containing "ph_bill" counts, for example
                // "ph_bill_x".
                if (gift.type.Contains("ph_bill"))
                {
                    GiftItem item = SpawnManager.instance.SpawnGiftItem();

                    item.Initialise(gift);
                    // Parenting with false then resetting position and scale lets the parent's
                    // layout place the item.
                    item.transform.SetParent(parentItem, false);
                    item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    itemList.Add(item);
                }
            }
            else
            {
                // The exact complement of the local test, so each gift appears in exactly one tab.
                if (!gift.type.Contains("ph_bill"))
                {

                    GiftItem item = SpawnManager.instance.SpawnGiftItem();

                    item.Initialise(gift);
                    item.transform.SetParent(parentItem, false);
                    item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    itemList.Add(item);
                }
            }
        }
    }

    public override void Show()
    {
        base.Show();
        InitialiseData();
    }
}
