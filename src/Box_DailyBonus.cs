/*
 * Daily bonus box. CheckForBonus asks the server about the daily bonus, and the reply opens the
 * box only with code 200; any other code stores the reply's message in
 * GlobalVariables.dailyLoginBonusTime. Opening the box resets the share and invite flags and
 * counters, shows a car picture chosen from the player's owned items, and updates the daily login
 * sync time. The two buttons lead to inviting friends and to the car shop.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Box_DailyBonus : Box_FacebookWrapper
{
    private static Box_DailyBonus s_Instance = null;
    
    /// <summary>
    /// Located with FindObjectOfType the first time and cached; if absent it logs and returns null.
    /// </summary>
    public static Box_DailyBonus instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_DailyBonus)) as Box_DailyBonus;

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

    public FontSelector txtCoins;
    public Image imgCar;
    public Sprite[] cars;
    public UI_Button btnInvite;
    public UI_Button btnBuyCars;

    protected override void Started()
    {
        btnInvite.AddEventListener(gameObject, "onInviteFriends", "onSelectionChanged");
        btnBuyCars.AddEventListener(gameObject, "onBuyCars", "onSelectionChanged");
    }

    /// <summary>
    /// This only sends the request; whether the box opens is decided in callbackDailyBonus.
    /// </summary>
    public void CheckForBonus()
    {
        AldaRex.PR_Player.CheckDailyBonus(callbackDailyBonus);
    }

    void onBuyCars()
    {
        Box_BuyCars.instance.Show();
    }

    public override void Show()
    {
        base.Show();

        // Share and invite permissions and counts are reset every time the box opens.
        AldaRex.PR_Profile.CanShare = false;
        AldaRex.PR_Profile.CanInvite = false;
        AldaRex.PR_Profile.ShareCount = 0;
        AldaRex.PR_Profile.InviteCount = 0;

        // find best car icon
        int carIndex = 0;

        // With no items, carIndex stays 0.
        if (GlobalVariables.Player.items != null && GlobalVariables.Player.items.Count > 0)
        {
            // Items are matched by substring within one string, checked from index 10 down, and
            // the first match wins. For example, a player whose items match the ids for indices 3
            // and 8 gets picture 8.
            string itemStr = AldaRex.PR_Player.Player.itemListString();
            if (itemStr.Contains("car_ferrari"))
            {
                carIndex = 10;
            }
            else
                if (itemStr.Contains("car_chevrolet"))
            {
                carIndex = 9;
            }
            else
                if (itemStr.Contains("car_nissangtr"))
            {
                carIndex = 8;
            }
            else
                if (itemStr.Contains("car_nissanfairlady"))
            {
                carIndex = 7;
            }
            else
                if (itemStr.Contains("car_mitsubishievo"))
            {
                carIndex = 6;
            }
            else
                if (itemStr.Contains("car_lexus"))
            {
                carIndex = 5;
            }
            else
                if (itemStr.Contains("car_mark2"))
            {
                carIndex = 4;
            }
            else
                if (itemStr.Contains("car_mazdarx8"))
            {
                carIndex = 3;
            }
            else
                if (itemStr.Contains("car_hondacivic"))
            {
                carIndex = 2;
            }
            else
                if (itemStr.Contains("car_hondafit"))
            {
                carIndex = 1;
            }
            else
                if (itemStr.Contains("car_suzukiswift"))
            {
                carIndex = 0;
            }
            else
            {
                carIndex = 0;
            }
        }

        // cars must hold at least 11 sprites, because the index can reach 10.
        imgCar.sprite = cars[carIndex];

        // Runs on every Show, whether the box was opened from the server reply or called directly.
        AldaRex.PR_Player.UpdateDailyLoginSyncedTime();
    }

    int callbackDailyBonus(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Hashtable result = AldaRex.PR_Resource.LoadData(www.text, out code);
            if (code == 200)
            {
                Show();
            }
            else
            {
                // Any non-200 code keeps the reply's message field in
                // GlobalVariables.dailyLoginBonusTime. A transport error changes nothing.
                Hashtable jData = (Hashtable)MiniJSONL.jsonDecode(www.text);
                GlobalVariables.dailyLoginBonusTime = AldaRex.PR_Utility.ParseString(jData,"message");
            }
        }
        return 0;
    }
}
