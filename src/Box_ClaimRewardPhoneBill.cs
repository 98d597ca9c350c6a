/*
 * Collects a phone number to claim a phone-bill reward. Show(reward) stores the reward, sets the
 * icon and the amount label. onClaim checks the number, shows the busy indicator and sends the
 * claim with the reward id. callbackRequestGift hides the indicator, reports the result and closes
 * the box on success.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_ClaimRewardPhoneBill : HUDBox
{
    private static Box_ClaimRewardPhoneBill s_Instance = null;

    public static Box_ClaimRewardPhoneBill instance
    { get {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ClaimRewardPhoneBill)) as Box_ClaimRewardPhoneBill;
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

    public Image imgIcon;

    public Sprite spriteBill1000;
    public Sprite spriteBill3000;
    public Sprite spriteBill5000;

    public InputField inputPhNo;

    public FontSelector txtPhBill;

    public UI_Button btnClaim;

    /// <summary>
    /// Set by Show(reward) and read by onClaim for my_id, so Show(reward) must run before a claim.
    /// </summary>
    PR_Reward reward;

    protected override void Started()
    {
        base.Started();

        btnClaim.AddEventListener(gameObject, "onClaim", "onSelectionChanged");
    }

    public void Show(PR_Reward reward)
    {
        base.Show();

        // Any other amount leaves the icon from the previous Show.
        switch (reward.ph_bill_amount)
        {
            case 1000: imgIcon.sprite = spriteBill1000; break;
            case 3000: imgIcon.sprite = spriteBill3000; break;
            case 5000: imgIcon.sprite = spriteBill5000; break;
        }

        this.reward = reward;
        // For example, an amount of 3000 shows "3000 MMK".
        txtPhBill.Text = reward.ph_bill_amount + " MMK";
    }

    private void onClaim()
    {
        //check phone number
        string phone_number = inputPhNo.text;

        // Needs at least 8 characters and "09" anywhere in the text, not only at the start;
        // "12309456" passes.
        if (phone_number.Length < 8 || !phone_number.Contains("09"))
        {
            ToastBox.instance.Show("ID_InvalidPhoneNum", true);
            return;
        }

        BusyIndicatorBox.instance.Show();
        // The number is read from the input field again here, not from the checked local.
        PR_Reward.ClaimRewardPhoneBill(reward.my_id, inputPhNo.text, callbackRequestGift);
    }

    private int callbackRequestGift(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            JObject joson = JObject.Parse(www.text);
            int code = -1;

            // Reads "code" from the parsed reply; 200 means the claim was accepted.
            code = PR_Utility.ParseInt(joson, "code");

            if (code == 200)
            {
                string _title = Localisation.instance.GetText("ID_Warning");
                // Formats with the field text at callback time, so an edit made during the request
                // shows in the message.
                string _msg = string.Format(Localisation.instance.GetText("ID_BillRequestCompleted"), inputPhNo.text);
                UI_MessageBox.instance.Show(gameObject, _title, _msg);
                Hide();
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            // A transport error shows a generic connection error, not the raw error text.
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }
}
