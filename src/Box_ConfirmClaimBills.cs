/*
 * Confirms exchanging a gift. Show stores the gift and fills the icon, title, name and price.
 * onConfirm sends gift types other than the three exact phone-bill types to
 * ExchangeWithBillPoints. A phone-bill type maps to a telecom: a verified number for it sends a
 * manual gift request, and an unverified one opens the phone verification box. Both callbacks hide
 * the busy indicator. Success opens the gift details, or shows a completion message naming the
 * number used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_ConfirmClaimBills : HUDBox
{
    private static Box_ConfirmClaimBills s_Instance = null;

    public static Box_ConfirmClaimBills instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ConfirmClaimBills)) as Box_ConfirmClaimBills;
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

    public FontSelector txtTitle;
    public FontSelector txtName;
    public FontSelector txtPrice;
    public UI_Button btnConfirm;

    private PR_Gift gift;

    public Image imgIcon;

    /// <summary>
    /// Holds the verified number chosen in onConfirm and reused in the completion message; Show's
    /// phoneNum only goes into the title.
    /// </summary>
    private string strPhoneNum = string.Empty;

    protected override void Started()
    {
        base.Started();

        btnConfirm.AddEventListener(gameObject, "onConfirm", "onSelectionChanged");
    }

    public void Show(PR_Gift gift, string phoneNum)
    {
        base.Show();
        this.gift = gift;

        // icon_type cast to int indexes the Icons array, so it must be a valid index.
        imgIcon.sprite = IconManager.instance.Icons[(int)gift.icon_type];

        string t = string.Format(Localisation.instance.GetText("ID_ConfrmGiftForYourPhone"), phoneNum);
        txtTitle.SetText(t);
        txtName.SetText("" + gift.name);
        txtName.SetText("" + gift.name);
        // For example, amount 1000 shows "1000Ks".
        txtPrice.SetText(gift.amount.ToString() + "Ks");
    }

    private void onConfirm()
    {
        BusyIndicatorBox.instance.Show();

        string telecom = string.Empty;

        // Exact type matches, unlike the substring test used when listing gifts.
        if (gift.type != "ph_bill_ooredoo" && gift.type != "ph_bill_belverex" && gift.type != "ph_bill_mpt")
        {
            // Non-phone-bill gifts pass type, amount and required credits, and the reply goes to
            // callbackRequestGift.
            PR_Gift.ExchangeWithBillPoints(gift.type, gift.amount, gift.required_credits, callbackRequestGift);
        }
        else
        {
            // Maps each phone-bill gift type to the telecom key used by the switches below.
            if (gift.type == "ph_bill_ooredoo")
                telecom = "ooredoo";
            else if (gift.type == "ph_bill_belverex")
                telecom = "belverex";
            else if (gift.type == "ph_bill_mpt")
                telecom = "mpt";

            //use the verified phone number of the telecom if there is one
            bool bVerified = false;
            // Uses the user's stored number only when that telecom's verified flag is set.
            switch (telecom)
            {
                case "mpt":
                    if (GlobalVariables.User.ph_mpt_verified)
                    {
                        strPhoneNum = GlobalVariables.User.ph_mpt;
                        bVerified = true;
                    }
                    break;
                case "ooredoo":
                    if (GlobalVariables.User.ph_ooredoo_verified)
                    {
                        strPhoneNum = GlobalVariables.User.ph_ooredoo;
                        bVerified = true;
                    }
                    break;
                case "belverex":
                    if (GlobalVariables.User.ph_belverex_verified)
                    {
                        strPhoneNum = GlobalVariables.User.ph_belverex;
                        bVerified = true;
                    }
                    break;
            }

            if (bVerified)
            {
                // The request carries the verified number and true, and its reply goes to
                // callbackRequestManualGift.
                PR_Gift.RequestManualGift(gift.type, gift.amount, strPhoneNum, gift.required_credits, true, callbackRequestManualGift);
            }
            else
            {
                // An unverified telecom opens the verification box with false; no gift request is
                // sent and this box stays open.
                switch (telecom)
                {
                    case "mpt": Box_PhoneNumVerification.instance.Show(TelecomType.MPT, false); break;
                    case "ooredoo": Box_PhoneNumVerification.instance.Show(TelecomType.Ooredoo, false); break;
                    case "belverex": Box_PhoneNumVerification.instance.Show(TelecomType.Belverex, false); break;
                }
            }
        }
    }

    private int callbackRequestGift(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            // JObject.Parse throws if the reply text is not a JSON object.
            JObject data = JObject.Parse(www.text);
            int code = -1;

            // All three keys must be present; otherwise the raw reply is shown.
            if (data["gift"] != null && data["player"] != null && data["code"] != null)
            {
                code = PR_Utility.ParseInt(data, "code");
                if (code == 200)
                {
                    // The gift entry is wrapped in PR_Gift and shown in the details box before
                    // this box hides.
                    JObject _gift = PR_Utility.ParseHashtable(data, "gift");
                    PR_Gift pGitf = new PR_Gift(_gift);
                    Box_GiftDetails.instance.Show(pGitf);

                    Hide();
                }
                else
                {
                    UI_MessageBox.instance.Show(gameObject, "Error", www.text);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    private int callbackRequestManualGift(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            // The as-cast yields null when the decoded reply is not an object, which the null
            // check below handles.
            Hashtable data = MiniJSONL.jsonDecode(www.text) as Hashtable;
            int code = -1;

            if (data != null && data.ContainsKey("gift") && data.ContainsKey("player") && data.ContainsKey("code"))
            {
                code = PR_Utility.ParseInt(data, "code");
                // If all keys are present but the code is not 200, no message is shown and the box
                // stays open.
                if (code == 200)
                {
                    string _title = Localisation.instance.GetText("ID_Warning");
                    // Names the stored verified number chosen in onConfirm.
                    string _msg = string.Format(Localisation.instance.GetText("ID_BillRequestCompleted"), strPhoneNum);
                    UI_MessageBox.instance.Show(gameObject, _title, _msg);
                    Hide();
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }
}
