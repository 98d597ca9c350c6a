/*
 * Lets the player choose how to pay for an item: through the store purchase plugin, or by charging
 * a phone bill. Started picks the visible buttons from PR_Config.instance.bNorroVan. Show(iapID)
 * stores the ID that onVelbetix uses, and Show(price, amount, type) stores the price the
 * phone-bill handlers charge. Each handler hides the box, then either charges an already verified
 * number or opens Box_PhoneNumber so the player can verify one.
 */
using UnityEngine;
using AldaRex;
using NorroVan;



public class Box_PaymentMode : HUDBox
{
    private static Box_PaymentMode s_Instance = null;

    public static Box_PaymentMode instance
    {
        get
        {
            if (s_Instance == null) {
                s_Instance = (Box_PaymentMode)FindObjectOfType(typeof(Box_PaymentMode));
                if (s_Instance == null) {
                    Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit() {
        s_Instance = null;
    }

    public UI_Button btnVelbetix;
    public UI_Button btnOoredooBill;
    public UI_Button btnBelverexBill;
    public UI_Button btnMPTBill;


    /// <summary>
    /// The phone-bill handlers charge this amount. Only Show(price, amount, type) sets it, so it is
    /// 0 until that overload runs.
    /// </summary>
    int price;
    int amount;
    ShopItemType type;

    string iapID = string.Empty;

    protected override void Started()
    {
        btnVelbetix.AddEventListener (this.gameObject, "onVelbetix", "onSelectionChanged");  
        btnOoredooBill.AddEventListener (this.gameObject, "onOoredoo", "onSelectionChanged");  
        btnBelverexBill.AddEventListener (this.gameObject, "onBelverex", "onSelectionChanged");  
        btnMPTBill.AddEventListener (this.gameObject, "onMPT", "onSelectionChanged");  

        // With the flag set, only the store purchase button shows. Otherwise the three phone-bill
        // buttons show in its place.
        if(PR_Config.instance.bNorroVan)
        {
            btnOoredooBill.gameObject.SetActive(false);
            btnBelverexBill.gameObject.SetActive(false);
            btnMPTBill.gameObject.SetActive(false);
        }
        else
        {
            btnVelbetix.gameObject.SetActive(false);
        }
    }


    public void Show( string iapID)
    {
        base.Show();

        this.iapID = iapID;
    }

    public void Show(int price, int amount, ShopItemType type)
    {
        this.amount = amount;
        this.price = price;
        this.type = type;

        base.Show();
    }

    /// <summary>
    /// Buys with the iapID stored by the last Show(string) call.
    /// </summary>
    void onVelbetix()
    {
        Hide();
        NorroVanPlugin.PurchaseIAP(iapID, 2);
    }

    /// <summary>
    /// The stored numbers in GlobalVariables are written by Box_PaymentProviders.LoadOtherPayments.
    /// When the phone is unverified, this handler only opens the verification box and does not
    /// charge the bill afterwards.
    /// </summary>
    void onOoredoo()
    {
        Hide();
        if (PR_User.IsPhoneVerified(TelecomType.Ooredoo))
            PR_IAPManager.UseOoredooPhoneBill(GlobalVariables.curOoredooNum, price);
        else
            Box_PhoneNumber.instance.Show(TelecomType.Ooredoo);
    }

    void onBelverex()
    {
        Hide();
        if (PR_User.IsPhoneVerified(TelecomType.Belverex))
            PR_IAPManager.UseBelverexPhoneBill(GlobalVariables.curBelverexNum, price);
        else
            Box_PhoneNumber.instance.Show(TelecomType.Belverex);
    }

    void onMPT()
    {
        Hide();
        if (PR_User.IsPhoneVerified(TelecomType.MPT))
            PR_IAPManager.UseMPTPhoneBill(GlobalVariables.curMPTNum, price);
        else
            Box_PhoneNumber.instance.Show(TelecomType.MPT);
    }
}
