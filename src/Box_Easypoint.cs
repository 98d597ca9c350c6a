/*
 * Shows the form for redeeming a typed code as payment for the selected in-app item. Show computes
 * a bonus of 30 percent of that item's credits from GlobalVariables.iapItem. onSubmit sends the
 * code with the item's price through EasyPoint.RedeemEasypoints. callBackRedeem closes the box
 * only when the response status and the EasyPoint result both report success. Back returns to the
 * payment provider box.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System.Collections;
using AldaRex;

public class Box_Easypoint : HUDBox
{

    public UI_Button btnSubmit;
    public FontSelector txtBonus;

    public InputField inputCodes;
    private static Box_Easypoint s_Instance = null;
    /// <summary>
    /// Bonus last computed by Show; it stays a float and is truncated only for display.
    /// </summary>
    private float bonus = 0;

    public static Box_Easypoint instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Easypoint)) as Box_Easypoint;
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
        btnSubmit.AddEventListener(this.gameObject, "onSubmit", "onSelectionChanged");
    }
    public override void Show()
    {
        base.Show();
        // An item worth 1000 credits gives 300; 1005 gives 301.5, shown as 301.
        bonus = GlobalVariables.iapItem.credits * 0.3f;
        // The template gets the whole bonus and the literal "coins" as its two arguments.
        string text = string.Format(Localisation.instance.GetText("ID_EasypointBonus"), (int)bonus, "coins");
        txtBonus.SetText(text);
    }

    protected override void onBack()
    {
        base.onBack();
        Debug.Log("Hiding payment details!");
        // After the base back handling, the payment provider box is shown again so the player can
        // pick another way to pay.
        Box_PaymentProviders.instance.Show();
    }

    void onSubmit()
    {
        BusyIndicatorBox.instance.Show();
        // The price is cast to int, which drops any fraction: 1500.75 is sent as 1500. The reply
        // arrives in callBackRedeem.
        EasyPoint.RedeemEasypoints(inputCodes.text.ToString(), (int)GlobalVariables.iapItem.localised_price, callBackRedeem);
    }

    int callBackRedeem(WWW www)
    {
        // Hidden first, so the indicator closes on every path of this callback.
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            JObject pJson = PR_Resource.LoadJData(www.text, out responseCode);
            if (responseCode == 200)
            {
                EasyPoint ep = new EasyPoint(pJson);
                // Success needs both status 200 and ResCode "00". Any other result leaves the box
                // open with no message.
                if (ep.ResCode == "00")
                {
                    // The field is cleared before hiding, so the next Show starts with an empty
                    // code.
                    inputCodes.text = string.Empty;
                    Hide();
                }
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    int callbackUpdateCredits(WWW www)
    {

        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            Hashtable phResponse = PR_Resource.LoadData(www.text, out responseCode);

            if (responseCode == 200)
            {
                ShowAwardMessage();
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        return 0;
    }

    void ShowAwardMessage()
    {
        // Picks the award text by the item's iap_type. The amount comes from the item's credits,
        // the "car" text has none, and any other type shows nothing.
        switch (GlobalVariables.iapItem.iap_type)
        {
            case "coin":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_CoinsAdded"), GlobalVariables.iapItem.credits), MessageBoxType.OK);
                break;
            case "gem":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_GemsAddeed"), GlobalVariables.iapItem.credits), MessageBoxType.OK);
                break;
            case "vip":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_VIPSubscribed"), GlobalVariables.iapItem.credits), MessageBoxType.OK);
                break;
            case "car":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), Localisation.instance.GetText("ID_CarBought"), MessageBoxType.OK);
                break;
            case "ticket":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_TicketsAdded"), GlobalVariables.iapItem.credits), MessageBoxType.OK);
                break;
            case "experience":
                UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_ExpAdded"), GlobalVariables.iapItem.credits), MessageBoxType.OK);
                break;
        }
    }
}
