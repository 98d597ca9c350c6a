/*
 * Drives the daily chest button, which shows a house picture, a countdown to the next daily bonus
 * and a bar of gold chest points out of 10. CheckBonus asks the server for the bonus state. Its
 * callback either marks the chest ready or starts ReduceTimeDaily ticking once per second. onChest
 * claims only after the countdown has ended and at least 10 points are held, and
 * callbackDailyBonusClaim then shows the reward. The bCanClaim flag is the state these steps
 * share.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using AldaRex;

public class Box_DailyChest : MonoBehaviour
{

    private static Box_DailyChest s_Instance = null;

    /// <summary>
    /// The scene's instance is found on first use and cached; if the scene has none, a message is
    /// logged and null is returned.
    /// </summary>
    public static Box_DailyChest instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_DailyChest)) as Box_DailyChest;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Clearing the cache makes any later lookup search the scene again.
        s_Instance = null;
    }

    public Sprite defaultSprite;
    public UI_Image imgHouse;
    public UI_Button btnChest;

    public FontSelector txtTime;
    public UI_ProgressBar progressBar;

    private bool bCanClaim;
    private DateTime remainingTime;
    private int remainingSecs;

    void Start()
    {
        // Handlers are bound by name, so renaming onChest would break the button without a compile
        // error.
        btnChest.AddEventListener(gameObject, "onChest", "onSelectionChanged");
        UpdateProgress();
    }

    void OnEnable()
    {
        try
        {
            // The default sprite stays when the player data has no house_url, and any exception
            // while reading or loading is swallowed.
            imgHouse.AssignDefault(defaultSprite);
            string strURL = PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "house_url", false);

            if (!string.IsNullOrEmpty(strURL))
            {
                imgHouse.LoadImage(strURL, false, null);
            }
        }
        catch (Exception)
        {

        }
    }

    public void CheckBonus()
    {
        PR_Player.CheckDailyBonus(callbackDailyBonus);
    }

    void ReduceTimeDaily()
    {
        remainingSecs--;

        if (remainingSecs > 0)
        {
            txtTime.SetText(remainingSecs.toHumanReadableTimeLeft());
        }
        else
        {
            // CancelInvoke with no name stops every pending Invoke on this component, including a
            // scheduled CheckBonus.
            CancelInvoke();
            txtTime.SetText("ID_Ready");
            bCanClaim = true;
        }
    }

    public void UpdateProgress()
    {
        // Multiplying by 1.0f forces float division, so 7 points gives 0.7 where integer division
        // would give 0.
        float amount = PlayerProfile.GoldChestPoint * 1.0f / 10;
        progressBar.SetAmount(amount);
    }

    #region EventHandlers
    private void onChest()
    {
        if (!bCanClaim)
        {
            SoundManager.instance.PlaySFX(SFXType.SFX_Lost, Vector3.zero);
            ToastBox.instance.Show("ID_BonusNotReadyYet");
            return;
        }

        if (PlayerProfile.GoldChestPoint < 10)
        {
            SoundManager.instance.PlaySFX(SFXType.SFX_Lost, Vector3.zero);
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NotEnoughGoldChestPoints", MessageBoxType.OK);
            return;
        }

        
        BusyIndicatorBox.instance.Show();
        PR_Player.ClaimDailyBonus(callbackDailyBonusClaim);
    }

    private void OnBonusTimeSynced()
    {
        // Invoked by name one second later, so renaming CheckBonus would break this silently.
        Invoke("CheckBonus", 1);
    }

    #endregion

    #region Callbacks
    private int callbackDailyBonus(WWW www)
    {
        // If the request failed, nothing changes; the callback always returns 0.
        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            Hashtable hash = PR_Resource.LoadData(www.text, out statusCode);


            // Status 200 means the bonus can be claimed now; any other status carries the seconds
            // still to wait.
            if (statusCode == 200)
            {
                CancelInvoke("ReduceTimeDaily");
                txtTime.SetText("ID_Ready");
                bCanClaim = true;
            }
            else
            {
                Hashtable responseHash = (Hashtable)MiniJSONL.jsonDecode(www.text);

                int seconds = PR_Utility.ParseInt(responseHash, "seconds");
                remainingTime = DateTime.Now.AddSeconds(seconds);
                remainingSecs = seconds;

                // Example: seconds 3 shows 3 now, then the ticks show 2 and 1, and the third tick
                // reaches 0 and marks the chest ready.
                txtTime.SetText(remainingSecs.toHumanReadableTimeLeft());

                CancelInvoke("ReduceTimeDaily");
                // The first tick comes one second later and then one every second; cancelling
                // first keeps ticks from stacking when the check repeats.
                InvokeRepeating("ReduceTimeDaily", 1, 1);
            }
        }
        return 0;
    }


    private int callbackDailyBonusClaim(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            Hashtable hash = PR_Resource.LoadData(www.text, out statusCode);

            if (statusCode == 200)
            {
                bCanClaim = false;

                int coin = PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_house_bonus_credits");
                int gem = PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_house_bonus_gems");

                // The clamped values are computed here, and the reward box is shown with them.
                coin = Mathf.Clamp(coin, 400, 3000);
                // Example: stored credits of 250 become 400, and 5000 become 3000.
                gem = Mathf.Clamp(gem, 1, 100);

                Box_BonusClaimed.instance.Show(gameObject, coin, gem, true);
            }
            else
            {
                BusyIndicatorBox.instance.Hide();

                Hashtable responseHash = (Hashtable)MiniJSONL.jsonDecode(www.text);
                // On a refused claim, the server's message replaces the countdown text.
                txtTime.SetText(PR_Utility.ParseString(responseHash, "message"), false);
            }
        }
        return 0;
    }
    #endregion
}
