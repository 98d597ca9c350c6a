/*
 * Builds the list of payment providers for a purchase and routes the player to the one they pick.
 * Show sets the title from GlobalVariables.iapItem, lists the configured telecom options, stores
 * the payment info in MyPlay_Payment and requests the server's methods. callbackProviders rebuilds
 * the list and adds the server methods that the price allows. providerList holds every spawned
 * ProviderItem, so ClearProvideritems can despawn them all before each rebuild. LoadOtherPayments
 * swaps in a second list and sets bIsOtherPayments, so onBack returns to the first list instead of
 * closing. Picking a server method arrives as the MyPlayProviderSelected message and opens
 * Box_PaymentDetails.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using System;

using Newtonsoft.Json.Linq;

public class Box_PaymentProviders : HUDBox
{
    private static Box_PaymentProviders s_Instance = null;

    public static Box_PaymentProviders instance
    {
        get
        {
            if (s_Instance == null) {
                s_Instance = (Box_PaymentProviders)FindObjectOfType(typeof(Box_PaymentProviders));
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

    public FontSelector txtTitle;
    public FontSelector txtAmount;
    public Transform parentItems;

    IAPItem iapItem;

    /// <summary>
    /// True only after LoadOtherPayments, and InitiliseTelecomPayments resets it to false.
    /// </summary>
    bool bIsOtherPayments;

    ArrayList providerList = new ArrayList();

    protected override void OnScriptEnable ()
    {
        Messenger<MyPlay_Payment>.AddListener("MyPlayProviderSelected",  MyPlayProviderSelected);
    }

    protected override void OnScriptDisable ()
    {
        Messenger<MyPlay_Payment>.RemoveListener("MyPlayProviderSelected",  MyPlayProviderSelected);
    }

    void MyPlayProviderSelected(MyPlay_Payment payment)
    {
        Box_PaymentDetails.instance.Show(payment);
    }

    /// <summary>
    /// From the second list, back rebuilds the telecom list. Otherwise it closes the box, runs the
    /// Hide navigation and then opens the gems shop.
    /// </summary>
    protected override void onBack ()
    {
        if(bIsOtherPayments == true)
            InitiliseTelecomPayments();
        else
        {
            Hide();

            Box_Shop.instance.Show(ShopItemType.Gems);
        }
    }

    /// <summary>
    /// iapItem is read from GlobalVariables before anything uses it. Title example: 100 credits of
    /// type "gem" at price 5000 gives "Buying 100 gem(s) for $5000", or "...for 5000Ks" when the
    /// country ISO is "mm".
    /// </summary>
    public void Show(string id, string gid, string sku, int price, string callback)
    {
        iapItem = GlobalVariables.iapItem;

        base.Show();

        string countryISO = PR_NativeWrapper.NetworkCountryISO;
        PR_IAPManager.InitialiseCODAPayment(countryISO);
        if(PR_Config.bBuyingGameCode)
        {
            txtTitle.SetText("ID_BuyCodes", true);
        }
        else
        {

            string title = "Buying Promotion Package";
            if(iapItem != null)
            {
                title = string.Format("Buying {0} {1}(s) for ${2}", iapItem.credits, iapItem.iap_type, iapItem.localised_price);

                if(countryISO == "mm")
                {
                    title = string.Format("Buying {0} {1}(s) for {2}Ks", iapItem.credits, iapItem.iap_type, iapItem.localised_price);
                }
            }
            txtTitle.SetText(title);
            if(iapItem != null)
            {
                txtAmount.SetText(iapItem.credits.ToString());
            }
            else
            {
                txtAmount.SetText("Package");
            }
        }

        // The telecom list is built first so it shows while the server request is pending, and
        // callbackProviders rebuilds it before adding the server methods. callbackProviders reads
        // its price from MyPlay_Payment.curPayment.
        InitiliseTelecomPayments();
        MyPlay_Payment.SetPaymentInfo(id, gid, sku, price, callback);
        MyPlay_Payment.GetPaymentProviders(callbackProviders);
    }

    /// <summary>
    /// Also hides the busy indicator, so each rebuild of the list dismisses it.
    /// </summary>
    void ClearProvideritems()
    {
        BusyIndicatorBox.instance.Hide();

        foreach (ProviderItem item in providerList) 
        {
            item.DeSpawn ();
        }
        providerList.Clear();
    }

    /// <summary>
    /// Every Hide returns to the menu recorded in GlobalVariables.lastMenu. For the main menu, the
    /// box is recreated only when a MainMenuManager exists.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        if(GlobalVariables.lastMenu == MenuType.ShopMenu)
        {
            Box_BottomBar.instance.GoToStore(ShopItemType.None);
        }
        else if(GlobalVariables.lastMenu == MenuType.MainMenu)
        {
            if(MainMenuManager.instance != null)
                MainMenuManager.instance.CreateBox(MenuType.MainMenu);
        }
    }

    /// <summary>
    /// Rebuilds the telecom list, then appends the server methods that fit the price. sms and
    /// reddot need at least 1000. scratchcard needs exactly 3000, 5000 or 10000, and topup adds
    /// 1000 to that set. Unknown types are dropped. For example, a price of 2000 shows sms and
    /// reddot only. When buying a game code, only sms is kept.
    /// </summary>
    int callbackProviders (WWW www)
    {           
        BusyIndicatorBox.instance.Hide();

        InitiliseTelecomPayments();
        if(string.IsNullOrEmpty(www.error))
        {
            int price = MyPlay_Payment.curPayment.price;
            Hashtable response = (Hashtable)MiniJSONL.jsonDecode(www.text);

            int payid =  PR_Utility.ParseInt(response, "payid");             
            ArrayList arrayMethods =  PR_Utility.ParseArrayList(response, "methods");

           
            // Each item is parented without keeping world values, and its local position and scale
            // are reset, so the parent's layout places it.
            foreach(Hashtable arrayObject in arrayMethods)
            {
				bool isValidProvider = false;
                MyPlay_Payment payment = new MyPlay_Payment(arrayObject);

                switch (payment.type)
                {
                    case "sms":     
                        isValidProvider = (price >= 1000);
                        break;
                    case "reddot":  
                        isValidProvider = (price >= 1000);
                        break;
                    case "scratchcard":  
                        isValidProvider = (
                            price == 3000 ||
                            price == 5000 ||
                            price == 10000);
                        break;
                    case "topup":  
                        isValidProvider = (
                            price == 1000 ||
                            price == 3000 ||
                            price == 5000 ||
                            price == 10000);
                        break;
                    default:
                        isValidProvider = false;
                        break;
                }

                if(isValidProvider)
                {
                    if(PR_Config.bBuyingGameCode)
                    {
                        if(payment.type == "sms")
                        {
                            ProviderItem item = SpawnManager.instance.SpawnProviderItem ();
                            item.Initialise(payment);
                            item.transform.SetParent (parentItems, false);
                            item.transform.localPosition = new Vector3 (0, 0, 0);
                            item.transform.localScale = new Vector3 (1, 1, 1);
                            providerList.Add (item);
                        }
                    }
                    else
                    {
                        ProviderItem item = SpawnManager.instance.SpawnProviderItem ();
                        item.Initialise(payment);
                        item.transform.SetParent (parentItems, false);
                        item.transform.localPosition = new Vector3 (0, 0, 0);
                        item.transform.localScale = new Vector3 (1, 1, 1);
                        providerList.Add (item);
                    }
                }
            }       
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }
    /// <summary>
    /// Clears the list and resets bIsOtherPayments. Items whose localised_price is above 10000 get
    /// no telecom options. An entry shows when its platforms include "android" and its network
    /// codes include the country but its excluded codes do not, and it is published. bTestPayments
    /// shows every entry. The two topup card types are hidden when the item's "mm" price is below
    /// 1000, for example 500.
    /// </summary>
    void InitiliseTelecomPayments()
    {

        ClearProvideritems();
        bIsOtherPayments = false;

        if(iapItem != null && iapItem.localised_price > 10000)
            return;

        JArray otherPayments = MyConfigurationsManager.instance.GetTelcomPayments();       
        
        string countryISO = PR_NativeWrapper.NetworkCountryISO;
        
        foreach(JObject paymentObject in otherPayments)
        {
            PR_Telecom otherPayment = new PR_Telecom(paymentObject);
            
            bool showClass = false;
            
            if(otherPayment.platforms.Contains("android") && otherPayment.network_codes.Contains(countryISO) && !otherPayment.excluded_network_codes.Contains(countryISO))
            {
                showClass = true;
            }
            
            if(PR_Config.instance.bTestPayments)
                showClass = true;
            
            if((PR_Config.instance.bTestPayments || otherPayment.published) && showClass == true)
            {
                if(otherPayment.type == "topup_cards" || otherPayment.type == "belverex_topup_card")
                {
                    if(iapItem != null && PR_Utility.ParseInt(iapItem.price, "mm") < 1000)     // below 1000 ks
                    {
                        showClass = false;
                    }
                }
                
                if(showClass)
                {
                    ProviderItem item = SpawnManager.instance.SpawnProviderItem ();
                    item.Initialise(otherPayment);
                    item.transform.SetParent (parentItems, false);
                    item.transform.localPosition = new Vector3 (0, 0, 0);
                    item.transform.localScale = new Vector3 (1, 1, 1);
                    providerList.Add (item);
                }
            }   
        }
    }

    /// <summary>
    /// Stores each operator's number in GlobalVariables for Box_PaymentMode to charge. Every
    /// published entry shows except the three types excluded below. The same 10000 price cutoff
    /// leaves the list empty.
    /// </summary>
    public void LoadOtherPayments()
    {
        ClearProvideritems();
        bIsOtherPayments = true;

        if(iapItem != null && iapItem.localised_price > 10000)
            return;

        JArray otherPayments = MyConfigurationsManager.instance.GetTelcomPayments();
        
        foreach(JObject paymentObject in otherPayments)
        {
            PR_Telecom otherPayment = new PR_Telecom(paymentObject);
            bool showClass = false;
            switch (otherPayment.type)
            {
                case "ooredoo":  
                {
                    GlobalVariables.curOoredooNum = otherPayment.number;
                    if(PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.Ooredoo)
                        showClass = true;
                }
                break;
                case "belverex":  
                {
                    GlobalVariables.curBelverexNum = otherPayment.number;
                    if(PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.Belverex)
                        showClass = true;
                }
                break;
                case "mpt":  
                {
                    GlobalVariables.curMPTNum = otherPayment.number;
                    if(PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.MPT)
                        showClass = true;
                }
                break;
            }

            showClass = true;

            if(otherPayment.published && (otherPayment.type != "belverex_billing" && otherPayment.type != "others" && otherPayment.type != "coda"))
            {

                ProviderItem item = SpawnManager.instance.SpawnProviderItem ();
                item.Initialise(otherPayment);
                item.transform.SetParent (parentItems, false);
                item.transform.localPosition = new Vector3 (0, 0, 0);
                item.transform.localScale = new Vector3 (1, 1, 1);
                providerList.Add (item);
            }
        }
    }
}
