/*
 * Login bonus box. CheckDailyLogin uses the player's custom data to decide whether to open it.
 * Show builds one item per entry in a JSON config and picks the entry for the current bonus day,
 * and the claim button grants that entry's reward, chosen by bonus_type: coins, gems, a car or a
 * house. A successful claim schedules a reminder notification and writes the claim time and day
 * index back to custom data, which the next CheckDailyLogin reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Box_DailyLoginBonus : Box_FacebookWrapper
{
    private static Box_DailyLoginBonus s_Instance = null;
    
    public static Box_DailyLoginBonus instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_DailyLoginBonus)) as Box_DailyLoginBonus;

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
    
    public RectTransform parentItems;
    
    /// <summary>
    /// A JSON array with one object per day; each object becomes a PR_DailyLogin.
    /// </summary>
    public TextAsset configDailyLoginBonus;

    public UI_Button btnClaimBonus;

    /// <summary>
    /// False until the first Show has spawned the item objects.
    /// </summary>
    private bool bInitialised = false;
    private DailyLoginItem curBonusItem;
    /// <summary>
    /// The entry that the claim button grants. It stays null when no entry matches bonus_day_index,
    /// and then onClaimBonus returns without sending a request.
    /// </summary>
    private PR_DailyLogin dailyLogin;

    protected override void Started()
    {
        btnClaimBonus.AddEventListener(gameObject, "onClaimBonus", "onSelectionChanged");
    }

    public void CheckDailyLogin()
    {
        string last_bonus_login_date = AldaRex.PR_Utility.ParseString(GlobalVariables.Player.custom_data,"last_bonus_login_date");
        // No claim has been recorded yet, so the box opens straight away.
        if (last_bonus_login_date == string.Empty)
        {
            Show();
            return;
        }

        int bonus_day_index = AldaRex.PR_Utility.ParseInt(GlobalVariables.Player.custom_data,"bonus_day_index");
        DateTime lastLogin = AldaRex.PR_Utility.ParseDate(GlobalVariables.Player.custom_data,"last_bonus_login_date");

        TimeSpan diff = DateTime.UtcNow - lastLogin;
        // Hours since the last claim, truncated and made positive. E.g. a claim 30 hours ago gives
        // 30 and opens the box, while 20 hours does not. At a day index of 30 or more the box
        // never opens from here.
        int hourDiff = Mathf.Abs((int)diff.TotalHours);
        if (hourDiff > 23 && bonus_day_index < 30)
        {
            Show();
        }
    }

    public override void Show()
    {
        base.Show();

        // The items are spawned only once; later calls mark them and select the claimable day again.
        this.dailyLogin = null;

        Newtonsoft.Json.Linq.JArray jArray = new Newtonsoft.Json.Linq.JArray();
        try
        {
            // A config that fails to parse leaves the empty array, so no items are built and
            // nothing can be claimed.
            jArray = Newtonsoft.Json.Linq.JArray.Parse(this.configDailyLoginBonus.text);
        }
        catch (Exception)
        {

        }

        int bonus_day_index = AldaRex.PR_Utility.ParseInt(GlobalVariables.Player.custom_data,"bonus_day_index");
        // Includes inactive children, so items that were hidden earlier are reused as well.
        DailyLoginItem[] items = parentItems.GetComponentsInChildren<DailyLoginItem>(true);
        int i = 0;

        foreach (Newtonsoft.Json.Linq.JObject jItem in jArray)
        {
            PR_DailyLogin dailyLogin = new PR_DailyLogin(jItem);
            DailyLoginItem item;
            if (bInitialised)
            {
                // Reuse goes by position and assumes the config has as many entries as when the
                // items were first spawned.
                item = items[i++];
            }
            else
            {
                item = SpawnManager.instance.SpawnDailyLoginItem();
                item.transform.SetParent(parentItems, false);
                item.transform.localPosition = new Vector3(0, 0, 0);
                item.transform.localScale = new Vector3(1, 1, 1);
            }
            // Each item is given this box's game object together with its day entry.
            item.Initialise(gameObject, dailyLogin);
            // Compared with the stored bonus_day_index; if several entries share that day, the
            // last one wins.
            if (bonus_day_index == dailyLogin.day_index)
            {
                curBonusItem = item;
                this.dailyLogin = dailyLogin;
            }
            
        }

        bInitialised = true;
    }

    void onClaimBonus()
    {
        if (dailyLogin == null)
            return;

        BusyIndicatorBox.instance.ShowWithoutBackground();

        // bonus coin / gem
        if (dailyLogin.bonus_type == "coins" || dailyLogin.bonus_type == "coin")
        {
            AldaRex.PR_PlayerBase.AddCredits(dailyLogin.bonus_credits,
                                                        "daily_login",
                                                        dailyLogin.day_index.ToString(),
                                                        callbackClaim);
        }
        else
            if (dailyLogin.bonus_type == "gems" || dailyLogin.bonus_type == "gem")
        {
            AldaRex.PR_PlayerBase.AddGems(dailyLogin.bonus_credits,
                                                            "daily_login",
                                                            dailyLogin.day_index.ToString(),
                                                            callbackClaim);
        }
        else
            if (dailyLogin.bonus_type == "car")
        {
            // Car and house rewards are sent as gifts by item id.
            AldaRex.PR_SellableItem.SendAsGift(dailyLogin.car_id, callbackClaim);
        }
        else
            if (dailyLogin.bonus_type == "house")
        {
            AldaRex.PR_SellableItem.SendAsGift(dailyLogin.house_id, callbackClaim);
        }

        // The sound plays as soon as the request is sent, before any reply arrives.
        SoundManager.instance.PlaySFX(SFXType.SFX_Won, Vector3.zero);
        
    }

    protected virtual int callbackClaim(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        // The box closes on every reply, whether or not it succeeded.
        Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Newtonsoft.Json.Linq.JObject result = AldaRex.PR_Resource.LoadJData(www.text, out code);
            if (code == 200)
            {
                // local notification
                AldaRex.PR_PushNotificationsManager.instance.ScheduleLocalNotifications(DateTime.Now.AddHours(23), "Your monthly login bonus is now ready to claim. Play now and win more prizes!", null);

                // custom data update
                AldaRex.PR_PlayerBase.UpdateCustomDataField("last_bonus_login_date", System.DateTime.UtcNow.ToString());
                // The claim time is stored as UTC text for ParseDate in CheckDailyLogin to read
                // back, and 1 is passed to AddCustomDataField for bonus_day_index.
                AldaRex.PR_PlayerBase.AddCustomDataField("bonus_day_index", 1);

                ToastBox.instance.Show("ID_DailyBonusClaimed");
            }
            else
            {
                // A non-200 reply shows its raw body in a toast.
                ToastBox.instance.Show(www.text);
            }
        }
        else
        {
            if (!AldaRex.PR_Config.bReleaseVersion)
                Debug.Log(www.error);

            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
        }
        return 0;
    }
}
