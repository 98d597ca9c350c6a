/*
 * Drives the hourly chest button, which shows a car picture and counts down to the next hourly
 * bonus. CheckBonus asks the server, and callbackHourlyBonus either marks the chest ready or
 * starts ReduceTime ticking every second. onChest claims only once bCanClaim is set. After a
 * successful claim the countdown stops and CheckBonus is scheduled again, so the next wait comes
 * from the server.
 */
using UnityEngine;
using System;
using System.Collections;
using AldaRex;

public class Box_HourlyChest : MonoBehaviour
{

    private static Box_HourlyChest s_Instance = null;

    /// <summary>
    /// The instance is found lazily with FindObjectOfType and cached; if the scene has none, a
    /// message is logged and null is returned.
    /// </summary>
    public static Box_HourlyChest instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_HourlyChest)) as Box_HourlyChest;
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


    public Sprite defaultSprite;
    public UI_Image imgIcon;
    public UI_Button btnChest;

    public FontSelector txtTime;


    private bool bCanClaim;
    private DateTime remainingTime;
    private int remainingSecs;

    void Start()
    {
        // Bound by name, so renaming onChest would break the button without a compile error.
        btnChest.AddEventListener(gameObject, "onChest", "onSelectionChanged");
    }

    void OnEnable()
    {
        try
        {
            imgIcon.AssignDefault(defaultSprite);
            string strURL = PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "car_url", false);
            
            if(!string.IsNullOrEmpty(strURL))
            {
                imgIcon.LoadImage(strURL, false, null);
            }
        }
        catch (Exception)
        {

        }
    }

    public void CheckBonus()
    {
        PR_Player.CheckHourlyBonus(callbackHourlyBonus);
    }

    void ReduceTime()
    {

        // A tick while the text is hidden does not decrement, so the countdown pauses while the
        // label is inactive and resumes from the same value.
        if (!txtTime.isActiveAndEnabled)
            return;

        // Example: starting from 3, the ticks show 2 and then 1, and the third tick reaches 0 and
        // marks the chest ready.
        remainingSecs--;

        if (remainingSecs > 0)
        {
            txtTime.SetText(remainingSecs.toHumanReadableTimeLeft());
        }
        else
        {
            CancelInvoke("ReduceTime");
            txtTime.SetText("ID_Ready");
            bCanClaim = true;
        }
    }

    #region EventHandlers
    private void onChest()
    {
        if (!bCanClaim)
        {
            ToastBox.instance.Show("ID_BonusNotReadyYet");
            SoundManager.instance.PlaySFX(SFXType.SFX_Lost, Vector3.zero);
            return;
        }

        // Unlike the daily chest, no points check and no busy indicator come before this claim.
        PR_Player.ClaimHourlyBonus(callbackHourlyBonusClaim);
    }


    private void OnBonusTimeSynced()
    {
        Invoke("CheckBonus", 1);
    }

    #endregion

    #region Callbacks
    private int callbackHourlyBonus(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            Hashtable hash = PR_Resource.LoadData(www.text, out statusCode);

            if (statusCode == 200)
            {
                // CancelInvoke with no name stops every invoke on this component, including a
                // running ReduceTime.
                CancelInvoke();
                txtTime.SetText("ID_Ready");
                bCanClaim = true;
            }
            else
            {
                Hashtable responseHash = (Hashtable)MiniJSONL.jsonDecode(www.text);

                int seconds = PR_Utility.ParseInt(responseHash, "seconds");
                remainingTime = DateTime.Now.AddSeconds(seconds);
                remainingSecs = seconds;

                txtTime.SetText(remainingSecs.toHumanReadableTimeLeft());

                // Every pending invoke is cancelled before the single repeating ReduceTime starts,
                // so ticks do not stack.
                CancelInvoke();
                InvokeRepeating("ReduceTime", 1, 1);
            }
        }
        return 0;
    }

    private int callbackHourlyBonusClaim(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            Hashtable hash = PR_Resource.LoadData(www.text, out statusCode);

            if (statusCode == 200)
            {
                CancelInvoke("ReduceTime");
                bCanClaim = false;
                // Asks the server for the new wait one second after the claim.
                Invoke("CheckBonus", 1);

                int coin = PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_car_bonus_credits");
                int gem = PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_car_bonus_gems");

                // Credits are kept between 300 and 4000 and gems between 1 and 100, so 0 gems
                // becomes 1.
                coin = Mathf.Clamp(coin, 300, 4000);
                gem = Mathf.Clamp(gem, 1, 100);

                Box_BonusClaimed.instance.Show(gameObject, coin, gem, false);
            }
            else
            {
                CancelInvoke("ReduceTime");
                BusyIndicatorBox.instance.Hide();

                Hashtable responseHash = (Hashtable)MiniJSONL.jsonDecode(www.text);
                txtTime.SetText(PR_Utility.ParseString(responseHash, "message"), false);
            }
        }
        return 0;
    }
    #endregion
}
