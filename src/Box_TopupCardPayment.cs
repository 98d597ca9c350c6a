/*
 * A popup where the player picks a carrier, enters a top-up card code and sends it as a payment.
 * The carrier toggles set a remembered type; Show restores it and onSend passes its name to the
 * payment request. A code of the wrong length, or a code the server rejects, adds to a stored
 * count of invalid attempts. Once that count reaches 5 the player is banned and shown a message
 * box whose OK quits the app. A successful payment resets the count and reports an in-app
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;
using System;
using Newtonsoft.Json.Linq;

public class Box_TopupCardPayment : HUDBox
{
    #region Singleton
    /// <summary>
    /// The instance is cached on first lookup and cleared on quit, so the reference does not
    /// outlive the app.
    /// </summary>
    static Box_TopupCardPayment s_Instance = null;

    public static Box_TopupCardPayment instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_TopupCardPayment)) as Box_TopupCardPayment;
                if (s_Instance == null)
                    Debug.Log("Could not locate an Box_TopupCardPayment object. \n You have to have exactly one Box_TopupCardPayment in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    public UI_ToggleButton toggleBelverex;
    public UI_ToggleButton toggleOoredoo;
    public UI_ToggleButton toggleMPT;
    public UI_Button btnSend;

    public InputField inputTopupCode;

    private int requiredDigits;
    private TelecomType telecomType = TelecomType.Belverex;
    private bool bAutoPay = true;

    protected override void Started() {
        base.Started();

        toggleBelverex.AddEventListener(gameObject, "onBelverex");
        toggleOoredoo.AddEventListener(gameObject, "onOoredoo");
        toggleMPT.AddEventListener (gameObject, "onMPT");
        btnSend.AddEventListener(gameObject, "onSend");
        
    }

    public override void Show()
    {
        base.Show();

        // Re-selects the carrier toggle remembered from the last use of the panel. Any value other
        // than Belverex or Ooredoo falls through to MPT.
        if (telecomType == TelecomType.Belverex)
        {
            toggleBelverex.ToggleOnOff (true);
        }
        else if (telecomType == TelecomType.Ooredoo) 
        {
            toggleOoredoo.ToggleOnOff (true);
        }else 
        {
            toggleMPT.ToggleOnOff (true);
        }

        inputTopupCode.text = string.Empty;
    }

    void onBelverex()
    {
        telecomType = TelecomType.Belverex;
    }

    void onOoredoo()
    {
        telecomType = TelecomType.Ooredoo;
    }

    void onMPT()
    {
        telecomType = TelecomType.MPT;
    }

    void onSend()
    {
        // Valid digits
        if (!IsCodeValid())
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_InvalidTopupCodeBannedMessage", MessageBoxType.OK, -1, true);
            // A bad length counts as one invalid attempt, while a server rejection counts as two.
            CheckInvalidTopup(1);
            return;
        }

        // The busy box schedules its own hide after 10 seconds, and callbackPayment also hides it
        // when the reply arrives.
        BusyIndicatorBox.instance.Show();

        // Only the sent copy of the code is trimmed; IsCodeValid measured the untrimmed text.
        PR_Payment.MakePaymentFromTopupCard(telecomType.ToString (), inputTopupCode.text.Trim(), callbackPayment);
    }

    /// <summary>
    /// Example: with the count at 3, a server rejection adds 2, which reaches 5 and triggers the
    /// ban message and the ban.
    /// </summary>
    private void CheckInvalidTopup(int invalidCount)
    {
        PR_Profile.InvalidTopupUsedCount += invalidCount;
        if (PR_Profile.InvalidTopupUsedCount >= 5)
        {
            // Code 5 is what onMessageBoxOKClicked checks, so only this box quits the app when OK
            // is pressed.
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_TopupCardBannedMessage", MessageBoxType.OK, 5, true);
            // In Myanmar mode the ban reason is taken from the MyanmarOriginal text; every other
            // language uses the current one.
            if (Localisation.instance.Language == ELanguage.Myanmar)
            {
                PR_Player.BanPlayer(Localisation.instance.GetText("ID_BannedForCheatingTopupCard", ELanguage.MyanmarOriginal));
            }
            else
            {
                PR_Player.BanPlayer(Localisation.instance.GetText("ID_BannedForCheatingTopupCard"));
            }
        }
    }

    /// <summary>
    /// Every carrier branch sets 18, so only an input of exactly 18 characters passes: 17 or 19
    /// fail. Only the length is checked, not which characters are used.
    /// </summary>
    private bool IsCodeValid()
    {
        if (telecomType == TelecomType.Belverex)
        {
            requiredDigits = 18;
        }
        else if (telecomType == TelecomType.Ooredoo)
        {
            requiredDigits = 18;
        }
        else
        {
            requiredDigits = 18;
        }

        if (inputTopupCode.text.Length < requiredDigits || inputTopupCode.text.Length > requiredDigits)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The busy box is hidden first, whatever the outcome. Status 200 is success, 201 shows the
    /// amount-mismatch warning and closes the panel, and any other status counts as an invalid
    /// code.
    /// </summary>
    private int callbackPayment(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            JObject jData = PR_Resource.LoadJData(www.text, out statusCode);

            if (statusCode == 200)
            {
                // Reset invalid topup count
                PR_Profile.InvalidTopupUsedCount = 0;
                // The success is reported as an in-app purchase through the shared IAP manager.
                PR_IAPManager.instance.MakeIAPPaymentSucceed("belverex", "topup_card");
                Hide();
            }
            else if (statusCode == 201)
            {
                int amount = PR_Utility.ParseInt(jData, "amount");
                UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_TopupAmountMismatch", MessageBoxType.OK, -1, true);
                Hide();
            }
            else
            {
                // Any status other than 200 or 201 reports the player to the server and adds two
                // invalid attempts.
                PR_Player.ReportPlayer(GlobalVariables.Player.my_id, "Using Invalid Topup Code");
                CheckInvalidTopup(2);
            }

        }
        else
        {
            // A network error shows the raw error text untranslated and does not count as an
            // invalid attempt.
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
        }

        return 0;
    }
  
    /// <summary>
    /// UI_MessageBox calls this through SendMessage when OK is pressed, passing the code it was
    /// shown with.
    /// </summary>
    void onMessageBoxOKClicked(int returnedCode)
    {
        if (returnedCode == 5)
        {
            Application.Quit();
        }
    }
}
