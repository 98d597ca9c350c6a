/*
 * Confirmation box for claiming a gift. Show fills in the icon, a title that carries a phone
 * number, the gift name and the price, and the confirm button then sends one of two server
 * requests depending on the gift type. The three ph_bill_ types are phone-bill top-ups: they go
 * out as a manual request only when the user's number for that network is verified, and otherwise
 * the phone verification box opens instead. Every other gift is exchanged through
 * ExchangeWithBillPoints. Each request has its own callback, which hides the busy indicator and
 * then either moves on or shows the reply.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;

public class Box_ConfirmClaimGifts : HUDBox
{
    private static Box_ConfirmClaimGifts s_Instance = null;
    
    /// <summary>
    /// Found with FindObjectOfType on first access and cached. When no instance is in the scene it
    /// logs and returns null, and the search runs again on the next access.
    /// </summary>
    public static Box_ConfirmClaimGifts instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ConfirmClaimGifts)) as Box_ConfirmClaimGifts;

                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }

    }

    
    /// <summary>
    /// Clearing the cached instance makes a later access search the scene again instead of reusing
    /// the old reference.
    /// </summary>
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtTitle;
    public FontSelector txtName;
    public FontSelector txtPrice;
    public UI_Button btnConfirm;

    /// <summary>
    /// Set by Show and read by onConfirm, so Show must run before the confirm button is pressed.
    /// </summary>
    private AldaRex.PR_Gift gift;
    public Image imgIcon;

    protected override void Started()
    {
        base.Started();
        // Routes the button's click to onConfirm by method name.
        btnConfirm.AddEventListener(gameObject, "onConfirm", "onSelectionChanged");
    }

    public void Show(AldaRex.PR_Gift gift, string phoneNum)
    {
        base.Show();
        this.gift = gift;
        // icon_type is used directly as an index into IconManager's icon list, so its numeric
        // value must fall inside that list.
        imgIcon.sprite = IconManager.instance.Icons[(int)gift.icon_type];

        // The phoneNum argument is only displayed here; the request in onConfirm uses the number
        // stored on the user instead.
        string msg = string.Format(Localisation.instance.GetText("ID_ConfrmGiftForYourPhone"), phoneNum);
        txtTitle.SetText(msg, false);

        txtName.SetText(gift.name.ToString(), false);
        // The amount gets a literal Ks suffix, e.g. an amount of 1000 shows as 1000Ks.
        txtPrice.SetText(gift.amount.ToString() + "Ks", false);

    }
    /// <summary>
    /// Holds the verified number chosen in onConfirm so that callbackRequestManualGift can put it
    /// in the completion message.
    /// </summary>
    private string strPhoneNum;
    void onConfirm()
    {
        // The indicator is hidden by the request callbacks.
        BusyIndicatorBox.instance.Show();

        string telecomType = string.Empty;
        // Maps the three phone-bill gift types to a network key; any other type leaves telecomType
        // empty.
        switch (gift.type)
        {
            case "ph_bill_ooredoo":
                telecomType = "ooredoo";

                break;
            case "ph_bill_belverex":
                telecomType = "belverex";

                break;
            case "ph_bill_mpt":
                telecomType = "mpt";

                break;
        }

        // Not a phone-bill gift, so it is exchanged with bill points and the reply goes to
        // callbackRequestGift.
        if (gift.type != "ph_bill_ooredoo" && gift.type != "ph_bill_belverex" && gift.type != "ph_bill_mpt")
        {
            AldaRex.PR_Gift.ExchangeWithBillPoints(gift.type, gift.amount, gift.required_credits, callbackRequestGift);
        }
        else
        {
            // Only a number marked verified for the gift's network is used. For example, a
            // ph_bill_mpt gift with ph_mpt_verified false falls through to the verification box.
            bool phoneVerified = false;
            switch (telecomType)
            {
                case "mpt":

                    if (GlobalVariables.User.ph_mpt_verified == true)
                    {
                        strPhoneNum = GlobalVariables.User.ph_mpt;
                        phoneVerified = true;
                    }

                    break;

                case "ooredoo":

                    if (GlobalVariables.User.ph_ooredoo_verified == true)
                    {
                        strPhoneNum = GlobalVariables.User.ph_ooredoo;
                        phoneVerified = true;
                    }

                    break;

                case "belverex":

                    if (GlobalVariables.User.ph_belverex_verified == true)
                    {
                        strPhoneNum = GlobalVariables.User.ph_belverex;
                        phoneVerified = true;
                    }

                    break;
            }


            if (phoneVerified == true)
            {
                // The reply is handled by callbackRequestManualGift, which needs strPhoneNum to
                // still hold the number chosen above.
                AldaRex.PR_Gift.RequestManualGift(gift.type, gift.amount, strPhoneNum, gift.required_credits,
                                 false, callbackRequestManualGift);
            }
            else
            {
                // Opens the verification box for the same network so the user can verify that
                // number before trying again.
                switch (telecomType)
                {
                    case "mpt":

                        Box_PhoneNumVerification.instance.Show(TelecomType.MPT, false);

                        break;

                    case "ooredoo":

                        Box_PhoneNumVerification.instance.Show(TelecomType.Ooredoo, false);
                        break;

                    case "belverex":

                        Box_PhoneNumVerification.instance.Show(TelecomType.Belverex, false);
                        break;
                }

            }
        }

    }

    /// <summary>
    /// Expects a JSON object with gift, player and code keys, and only code 200 counts as success.
    /// A reply that lacks any of the three keys is shown as raw text in an error box.
    /// </summary>
    int callbackRequestGift(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            JObject jData = JObject.Parse(www.text);
            int code = -1;
            if (jData["gift"] != null && jData["player"] != null && jData["code"] != null)
            {
                code = AldaRex.PR_Utility.ParseInt(jData,"code");
                if (code == 200)
                {
                    JObject jGift = AldaRex.PR_Utility.ParseHashtable(jData, "gift");
                    // The details box shows the gift built from the reply, not the one passed to
                    // Show.
                    AldaRex.PR_Gift newGift = new AldaRex.PR_Gift(jGift);

                    Box_GiftDetails.instance.Show(newGift);
                    Hide();

                }
                else
                {
                    UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            // On a transport failure the localised connection error is shown instead of the body.
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
        }
        return 0;
    }

    /// <summary>
    /// Makes the same key checks as callbackRequestGift, but success shows a localised completion
    /// message with strPhoneNum instead of gift details.
    /// </summary>
    int callbackRequestManualGift(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            // A body that does not decode to an object is shown as an error like any other
            // incomplete reply.
            Hashtable jData = MiniJSONL.jsonDecode(www.text) as Hashtable;
            int code = -1;
            if (jData != null && jData.ContainsKey("gift") && jData.ContainsKey("player") && jData.ContainsKey("code"))
            {
                code = AldaRex.PR_Utility.ParseInt(jData,"code");
                if (code == 200)
                {
                    string title = Localisation.instance.GetText("ID_Warning");
                    string msg = string.Format(Localisation.instance.GetText("ID_BillRequestCompleted"), strPhoneNum);
                    UI_MessageBox.instance.Show(gameObject, title, msg, MessageBoxType.OK, -1, false);
                    Hide();
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
        }
        return 0;
    }
}
