/*
 * Confirmation box for paying through a phone carrier. Show records the carrier and displays the
 * user's stored number for it together with the price of the pending purchase. The confirm button
 * then hides the box and branches on the carrier that Show stored, so Show must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Box_ConfirmPayment : HUDBox
{
    private static Box_ConfirmPayment s_Instance = null;
    
    /// <summary>
    /// Looked up once with FindObjectOfType and cached. If none exists it logs and returns null
    /// without caching.
    /// </summary>
    public static Box_ConfirmPayment instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ConfirmPayment)) as Box_ConfirmPayment;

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

    public FontSelector txtConfirm;
    public FontSelector txtPhoneNum;
    public UI_Button btnConfirm;

    /// <summary>
    /// Stored by Show so that onConfirm knows which carrier the user confirmed.
    /// </summary>
    private TelecomType telecomType;

    protected override void Started()
    {
        base.Started();
        btnConfirm.AddEventListener(gameObject, "onConfirm", "onSelectionChanged");
    }

    /// <summary>
    /// A second call replaces both the stored carrier and the displayed texts.
    /// </summary>
    public void Show(TelecomType telecomType)
    {
        base.Show();
        // A carrier value outside the three checks below leaves the displayed number empty.
        string phoneNum = string.Empty;
        this.telecomType = telecomType;
        if (telecomType == TelecomType.Ooredoo)
        {
            phoneNum = GlobalVariables.User.ph_ooredoo;
        }
        else
            if (telecomType == TelecomType.Belverex)
        {
            phoneNum = GlobalVariables.User.ph_belverex;
        }
        else
            if (telecomType == TelecomType.MPT)
        {
            phoneNum = GlobalVariables.User.ph_mpt;
        }

        string message = string.Empty;
        // The price comes from the pending in-app item when one is set, and otherwise from the
        // current promotion's price_mm. Both fill the same localised template.
        if (GlobalVariables.iapItem != null)
            message = string.Format(Localisation.instance.GetText("ID_BelverexPaymentConfirm"), GlobalVariables.iapItem.localised_price);
        else
            message = string.Format(Localisation.instance.GetText("ID_BelverexPaymentConfirm"), GlobalVariables.promotion.price_mm);

        txtConfirm.SetText(message, false);
        txtPhoneNum.SetText(phoneNum, false);

    }

    /// <summary>
    /// Only Belverex starts a charge, using the stored Belverex number rather than the one shown in
    /// the box.
    /// </summary>
    void onConfirm()
    {
        Hide();
        switch (telecomType)
        {
            case TelecomType.Ooredoo:
                Hide();
                break;
            case TelecomType.Belverex:
                    AldaRex.PR_IAPManager.UseBelverexDirectCharging(GlobalVariables.User.ph_belverex);
                break;
            case TelecomType.MPT:
                Hide();
                break;
        }

    }

}
