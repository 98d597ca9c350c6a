/*
 * Shows the details of one chosen payment method and runs the payment through it.
 * Box_PaymentProviders calls Show with a MyPlay_Payment, and Show fills in the text and icon.
 * InitialiseUIs then sets up the buttons and input field for payment.type. onPay starts the
 * request for that type. Each callback checks the web error and passes the reply body to
 * ProcessUpgrade. ProcessUpgrade either buys an unlock code, when PR_Config.bBuyingGameCode is
 * set, or reports the purchase to PR_IAPManager. The busy indicator is shown while a request runs,
 * and hiding it while the box is active stops this box's coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AldaRex;
using System;
using Newtonsoft.Json.Linq;

public class Box_PaymentDetails : HUDBox
{
    /// <summary>
    /// Filled on the first read of instance by searching the scene. If no object exists it stays
    /// null, a message is logged, and callers get null.
    /// </summary>
    private static Box_PaymentDetails s_Instance = null;

    public static Box_PaymentDetails instance
    {
        get
        {
            if (s_Instance == null) {
                s_Instance = (Box_PaymentDetails)FindObjectOfType(typeof(Box_PaymentDetails));
                if (s_Instance == null) {
                    Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Cleared on quit so that a later read searches the scene again rather than keeping a
    /// destroyed object.
    /// </summary>
    private void OnApplicationQuit() {
        s_Instance = null;
    }

    public Image imgIcon;
    public UI_Button btnPay;
    public UI_Button btnContinue;
    public InputField inputCodes;
    public FontSelector txtTitle;
    public FontSelector txtDesc;

    public FontSelector txtQRCode;

    /// <summary>
    /// Set by Show. InitialiseUIs, onPay and onContinue all switch on its type, so Show must run
    /// before any of them.
    /// </summary>
    MyPlay_Payment payment;
    /// <summary>
    /// Filled by callbackRedDotPayment from the server reply, and its barcode drives the QR image.
    /// </summary>
    RedDot_Info reddotInfo;

    /// <summary>
    /// The handlers are registered by method name, so the strings must keep matching onPay and
    /// onContinue.
    /// </summary>
    protected override void Started()
    {        
        btnPay.AddEventListener (this.gameObject, "onPay", "onSelectionChanged");
        btnContinue.AddEventListener (this.gameObject, "onContinue", "onSelectionChanged");

    }

    /// <summary>
    /// Going back reopens the provider list that led here.
    /// </summary>
    protected override void onBack ()
    {
        base.onBack ();

        Debug.Log("Hiding payment details!");
        Box_PaymentProviders.instance.Show();
    }

    /// <summary>
    /// Each listener added here is removed in OnScriptDisable. The two lists must stay in step, or
    /// a disabled box keeps receiving messages.
    /// </summary>
    protected override void OnScriptEnable ()
    {
        Messenger<MyPlay_Payment>.AddListener("MyPlayProviderSelected",  MyPlayProviderSelected);
        Messenger<bool>.AddListener("BusyindicatorHide", OnBusyindicatorHide);

        PR_Events.onAppUpgraded += onAppUpgraded;

    }

    protected override void OnScriptDisable ()
    {
        Messenger<MyPlay_Payment>.RemoveListener("MyPlayProviderSelected",  MyPlayProviderSelected);
        Messenger<bool>.RemoveListener("BusyindicatorHide", OnBusyindicatorHide);

        PR_Events.onAppUpgraded -= onAppUpgraded;
    }

    /// <summary>
    /// The box closes only when the upgrade event passes true.
    /// </summary>
    void onAppUpgraded(bool val)
    {
        if(val)
            Hide();
    }

    void MyPlayProviderSelected(MyPlay_Payment payment)
    {
    }

    /// <summary>
    /// The English server text is set first. InitialiseUIs overwrites the title and description
    /// with localisation IDs for the sms, reddot, scratchcard and topup types, so the server text
    /// stays visible only for the other types.
    /// </summary>
    public void Show(MyPlay_Payment payment)
    {
        base.Show();

        this.payment = payment;

        string desc = payment.sub_en + "\n" + payment.info_en;
        txtTitle.SetText(payment.cap_en);
        txtDesc.SetText(desc);

        // The icon URL is the host followed by the payment's icon path. A cached texture is used
        // at once. Otherwise the sprite is cleared so that the previous method's icon does not
        // show while DownloadPicture fetches the new one.
        string iconURL = PR_Config.myplayHost +  payment.icon;
        Debug.Log(iconURL);

        if(PR_CacheManager.HasCachedImage(iconURL))
        {
            Texture2D texture = PR_CacheManager.GetImageFromCache(iconURL);
            this.imgIcon.sprite = Sprite.Create(texture,  new Rect ( 0f, 0f, texture.width, texture.height ), new Vector2 (0.5f, 0.5f));

        }
        else
        {
            this.imgIcon.sprite = null;
            StartCoroutine ( DownloadPicture (iconURL));
        }

        InitialiseUIs();
    }

    /// <summary>
    /// Hides the optional controls and resets the icon scale to 1, because the reddot barcode
    /// enlarges it to 2. Each case then turns on only what its type needs.
    /// </summary>
    void InitialiseUIs()
    {
        btnContinue.gameObject.SetActive(false);
        txtQRCode.gameObject.SetActive(false);
        inputCodes.gameObject.SetActive(false);
        
        LeanTween.scale(imgIcon.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
        switch (payment.type)
        {
            case "sms":     
                {
                    txtTitle.SetText("ID_MyPlay_MPTBill_Title", true);
                    txtDesc.SetText("ID_MyPlay_MPTBill_Desc", true);
                    btnPay.SetText("ID_Pay", true);
                }
                break;
            case "reddot":  
                {
                    // Reddot fetches its barcode as soon as the box opens, and
                    // callbackRedDotPayment hides the busy indicator. For this type, Continue
                    // opens the store locator page and Pay checks the payment status.
                    BusyIndicatorBox.instance.Show();
                    MyPlay_Payment.GetReddotPayment(callbackRedDotPayment);

                    txtTitle.SetText("ID_MyPlay_RedDot_Title", true);
                    txtDesc.SetText("ID_MyPlay_RedDot_Desc", true);
                    btnContinue.gameObject.SetActive(true);
                    btnContinue.SetText("ID_GetShopLocations",true);
                    btnPay.SetText("ID_Continue", true);
                }
                break;
            // Scratchcard and topup both show the code field, and onPay reads inputCodes.text for
            // these two types.
            case "scratchcard":  
                {
                    txtTitle.SetText("ID_MyPlay_ScratchCard_Title", true);
                    txtDesc.SetText("ID_MyPlay_ScratchCard_Desc", true);
                    btnPay.SetText("ID_Use", true);

                    inputCodes.gameObject.SetActive(true);
                }
                break;
            case "topup":  
                {
                    txtTitle.SetText("ID_MyPlay_BelverexTopup_Title", true);
                    txtDesc.SetText("ID_MyPlay_BelverexTopup_Desc", true);
                    btnPay.SetText("ID_Use", true);

                    inputCodes.gameObject.SetActive(true);
                }
                break;
            // These types keep only the Pay button and the server text. onPay has no case for
            // them, so pressing Pay just hides the busy indicator again.
            case "ooredoo_bill":  
                break;
            case "belverex_bill":  
                break;
            case "mpt_bill":  
                break;
            case "unlock_code":  
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The busy indicator is shown before the switch, and each case's callback hides it when its
    /// reply is handled. The default case hides it at once because no request was started. The
    /// coroutine requests go through MyPlay_Payment.curPayment, not the payment field.
    /// </summary>
    void onPay()
    {
        BusyIndicatorBox.instance.Show();

        switch (payment.type)
        {
            case "sms":     
                {
                    StartCoroutine(MyPlay_Payment.curPayment.ProcessSMSBilling(callbackSMS));
                }
                break;
            case "reddot":  
                {
                    StartCoroutine(MyPlay_Payment.curPayment.ProcessRedDotPayment(callbackReddot));
                }
                break;
            case "scratchcard":  
                {
                    MyPlay_Payment.ProcessScratchCardCode(inputCodes.text, callbackScratchCard);
                }
                break;
            case "topup":  
                {
                    StartCoroutine(MyPlay_Payment.curPayment.ProcessTopUpRegistration(inputCodes.text, callbackTopupBelverex));
                }
                break;
            default:
                BusyIndicatorBox.instance.Hide();
                break;
        }
    }

    /// <summary>
    /// Only the reddot type does anything here, opening an external page in the browser.
    /// </summary>
    void onContinue()
    {
        switch (payment.type)
        {
            case "reddot":  
                {
                    Application.OpenURL("http://reddotnetwork.com/store-locator?filter=pay");
    
                }
                break;
        }
    }

    /// <summary>
    /// Hiding the busy indicator while this box is active stops every coroutine it started. That
    /// includes the icon download and the payment requests, so their callbacks may never run.
    /// </summary>
    void OnBusyindicatorHide(bool val)
    {
        if(bActive == true) 
            StopAllCoroutines();
    }

    /// <summary>
    /// Decodes the JSON reply into RedDot_Info, then encodes its barcode as a 256 by 256 QR
    /// texture. The icon is enlarged with an elastic tween to show the texture, and the code text
    /// appears below it. Like the other callbacks it returns 0.
    /// </summary>
    int callbackRedDotPayment (WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if(string.IsNullOrEmpty(www.error))
        {
            Hashtable ht = (Hashtable)MiniJSONL.jsonDecode(www.text);
            reddotInfo = new RedDot_Info(ht);

            string barcode = reddotInfo.barcode;

            Texture2D barcodeImage = Antares.QRCode.QRCodeProcessor.Encode(barcode, 256, 256);
            // Takes the text between the first and second '$'. For example, with "X$4821$Y" the
            // first '$' is at 1 and the second at 6, so Substring(2, 6 - 1 - 1 = 4) gives "4821".
            string barCodeString = barcode.Substring(barcode.IndexOf("$") + 1, barcode.IndexOf("$", barcode.IndexOf("$") + 1) - barcode.IndexOf("$") - 1);

            LeanTween.scale(imgIcon.gameObject, new Vector3(2f, 2f, 2f), 0.5f).setEase(LeanTweenType.easeOutElastic);
            this.imgIcon.sprite = Sprite.Create(barcodeImage,  new Rect ( 0f, 0f, barcodeImage.width, barcodeImage.height ), new Vector2 (0.5f, 0.5f));

            txtQRCode.gameObject.SetActive(true);
            txtQRCode.SetText(barCodeString, false);
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }

    /// <summary>
    /// The reddot, SMS, scratch card and topup callbacks share one shape. The second argument to
    /// ProcessUpgrade is the label PR_IAPManager receives for the payment type.
    /// </summary>
    int callbackReddot (WWW www)
    {
        Debug.Log("Red Dot payment status ...");
        if(string.IsNullOrEmpty(www.error))
        {
            ProcessUpgrade(www.text, "reddot");
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }

    int callbackSMS (WWW www)
    {
        Debug.Log("MPT SMS Billing status ...");
        if(string.IsNullOrEmpty(www.error))
        {
            ProcessUpgrade(www.text, "sms_mpt");
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }

    int callbackScratchCard (WWW www)
    {
        Debug.Log("Scratch card payment status ...");
        if(string.IsNullOrEmpty(www.error))
        {
            ProcessUpgrade(www.text, "scratch_card");
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }

    int callbackTopupBelverex (WWW www)
    {
        Debug.Log("Belverex topup payment status ...");
        if(string.IsNullOrEmpty(www.error))
        {
            ProcessUpgrade(www.text, "belverex_topup");
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }

    /// <summary>
    /// Accepts two reply formats. The plain text "Paid" or "paid" means success with no credit
    /// count. Any other reply is decoded as JSON and its "msg" field picks the outcome.
    /// </summary>
    void ProcessUpgrade(string txtData,  string payment_type)
    {
        if(txtData == "Paid" || txtData == "paid")
        {
            Hide();                     

            inputCodes.text = string.Empty;

            // When buying a game code, the busy indicator stays up through PR_UnlockCode.Buy until
            // callbackBuyCode hides it. Otherwise the payment is reported straight away.
            if(PR_Config.bBuyingGameCode)
            {
                BusyIndicatorBox.instance.Show();
                PR_UnlockCode.Buy(PR_Config.instance.ShopID, 1500, callbackBuyCode);
            }
            else
            {
                BusyIndicatorBox.instance.Hide();
                PR_IAPManager.instance.MakeIAPPaymentSucceed("myplay", payment_type);
            }

            return;
        }

        Hashtable response = (Hashtable)MiniJSONL.jsonDecode(txtData);                               
        string result =  PR_Utility.ParseString(response, "msg");

        // "invalid" and "error" both mean a wrong code, and "inuse" means the code is taken. Any
        // msg value not listed falls through to the connection-error message.
        if (result == "invalid" || result == "error")
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Warning" , "ID_MyPlay_WrongCode", MessageBoxType.OK, 1, true);
        }  
        else if(result == "inuse")
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Warning" , "ID_MyPlay_CodeInUse", MessageBoxType.OK, 1, true);
        }
        else if (result == "success")
        {

            if(response != null)
            {
                // Credits are the reply's gold times ten, so gold 50 gives 500. Only this JSON
                // success path passes a credit count to MakeIAPPaymentSucceed.
                int credits = PR_Utility.ParseInt(response, "gold");
                credits *= 10;

                Hide();                     

                inputCodes.text = string.Empty;

                if(PR_Config.bBuyingGameCode)
                {
                    BusyIndicatorBox.instance.Show();
                    PR_UnlockCode.Buy(PR_Config.instance.ShopID, 1500, callbackBuyCode);
                }
                else
                {
                    BusyIndicatorBox.instance.Hide();
                    PR_IAPManager.instance.MakeIAPPaymentSucceed("myplay", payment_type, credits);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(this.gameObject, "Error" , "Something wrong while parsing the result! : " + txtData, MessageBoxType.OK, 0, true);
            }
        }   
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
    }

    /// <summary>
    /// PR_Resource.LoadData returns a status through code, and only 200 counts as success. On
    /// success the box hides, a success message shows and the unlock codes are fetched again. Any
    /// other status shows the raw reply text.
    /// </summary>
    int callbackBuyCode (WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if(string.IsNullOrEmpty(www.error))
        {
            int code;
            Hashtable response = PR_Resource.LoadData(www.text, out code);

            if(code == 200)
            {
                Hide();

                UI_MessageBox.instance.Show(this.gameObject, "ID_Successful" , "ID_CodeBought", MessageBoxType.OK, 1, true);
                PR_User.GetUnlockCodes();
            }
            else
            {
                UI_MessageBox.instance.Show(this.gameObject, "Error" , www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error" , "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;

    }


    /// <summary>
    /// The sprite is set and the texture cached only when there is no error and a texture arrived.
    /// On failure the icon stays empty. A later Show with the same URL takes the cached texture.
    /// </summary>
    IEnumerator DownloadPicture (string url) {  

        WWW www = new WWW ( url );
            
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            Texture2D texture = www.texture;
            this.imgIcon.sprite = Sprite.Create(texture,  new Rect ( 0f, 0f, www.texture.width, www.texture.height ), new Vector2 (0.5f, 0.5f));

            PR_CacheManager.AddImageToCache(url, www.texture);
        }
    }

}
