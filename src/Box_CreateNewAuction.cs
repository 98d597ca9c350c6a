/*
 * Form for putting an item up for auction, priced in coins or gems. Show(sellableItem) uses the
 * item's type to decide which currency controls appear and what the starting amount is. That
 * amount also becomes minAmount, the step size for the plus and minus buttons. onCreateAuction
 * sends the item details and the chosen price under a busy indicator. callbackCreateAuction then
 * confirms, hides the box and fires the auction-created event. Show must run before any button
 * handler, since all of them read the state it sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

using AldaRex;

public class Box_CreateNewAuction : HUDBox
{
    public UI_Image imgIcon;
    public GameObject objCoins;
    public GameObject objGems;

    public UI_ToggleButton toggleCoins;
    public UI_ToggleButton toggleGems;

    public UI_Button btnMinus;
    public UI_Button btnDoubleMinus;
    public UI_Button btnPlus;
    public UI_Button btnDoublePlus;
    public UI_Button btnCreateAuction;

    public FontSelector txtTitle;
    public FontSelector txtAmount;

    PR_SellableItem sellableItem = null;

    /// <summary>
    /// curAmount is the price being edited, and minAmount is the starting price, reused as the
    /// step. bIsCoin says whether curAmount is sent as credits or gems.
    /// </summary>
    int curAmount;
    int minAmount;
    bool bIsCoin;

    // STATIC VARIABLES
    private static Box_CreateNewAuction s_Instance = null;
    public static Box_CreateNewAuction instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CreateNewAuction)) as Box_CreateNewAuction;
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
        base.Started();

        toggleCoins.AddEventListener(this.gameObject, "onCoins");
        toggleGems.AddEventListener(this.gameObject, "onGems");
        btnMinus.AddEventListener(this.gameObject, "onMinus", "onSelectionChanged");
        btnDoubleMinus.AddEventListener(this.gameObject, "onDoubleMinus", "onSelectionChanged");
        btnPlus.AddEventListener(this.gameObject, "onPlus", "onSelectionChanged");
        btnDoublePlus.AddEventListener(this.gameObject, "onDoublePlus", "onSelectionChanged");
        btnCreateAuction.AddEventListener(this.gameObject, "onCreateAuction", "onSelectionChanged");
    }

    public void Show(PR_SellableItem sellableItem)
    {
        base.Show();

        this.sellableItem = sellableItem;
        
        toggleCoins.gameObject.SetActive(false);
        toggleGems.gameObject.SetActive(false);
        objCoins.gameObject.SetActive(false);
        objGems.gameObject.SetActive(false);
        // Badges can be priced in either currency. Gems are preselected, and onGems sets the price
        // to 100.
        if (sellableItem.type == "badge")
        {
            toggleCoins.gameObject.SetActive(true);
            toggleGems.gameObject.SetActive(true);

            toggleGems.ToggleOnOff(true);
            onGems();
        }
        else if (sellableItem.type == "auction")
        {
            // An auction item is priced in the currency it does not sell: coins at 100 gems, gems
            // at 1000 coins. No toggles are shown.
            if (sellableItem.secondary_type == "coin")
            {
                curAmount = 100;

                objGems.gameObject.SetActive(true);

                bIsCoin = false;
            }
            else if (sellableItem.secondary_type == "gem")
            {
                curAmount = 1000;

                objCoins.gameObject.SetActive(true);

                bIsCoin = true;
            }
        }
        txtTitle.SetText(sellableItem.localised_title);
        imgIcon.LoadImage(sellableItem.images.ParseString("icon_url_300"));

        
        // Read after the branches, so if no branch sets curAmount it keeps the value from the
        // box's previous use.
        minAmount = curAmount;
        txtAmount.SetText(curAmount.ToString());
    }

    void onCoins()
    {
        // Switching currency discards edits and resets the price to that currency's start: 1000
        // for coins, 100 for gems.
        objGems.gameObject.SetActive(false);
        objCoins.gameObject.SetActive(true);

        curAmount = 1000;

        minAmount = curAmount;
        txtAmount.SetText(curAmount.ToString());

        bIsCoin = true;
    }

    void onGems()
    {
        objCoins.gameObject.SetActive(false);
        objGems.gameObject.SetActive(true);
        
        curAmount = 100;

        minAmount = curAmount;
        txtAmount.SetText(curAmount.ToString());

        bIsCoin = false;
    }

    void onMinus()
    {
        curAmount -= minAmount;
        // Steps down by minAmount and clamps to 0..10,000,000. For example, 100 minus 100 gives 0,
        // and further taps stay at 0.
        curAmount = Mathf.Clamp(curAmount, 0, 10000000);
        txtAmount.SetText(curAmount.ToString());
    }

    void onDoubleMinus()
    {
        // Five steps at once: 1000 with step 1000 becomes -4000, clamped to 0.
        curAmount -= (minAmount * 5);
        curAmount = Mathf.Clamp(curAmount, 0, 10000000);
        txtAmount.SetText(curAmount.ToString());
    }

    void onPlus()
    {
        // Increases have no upper clamp, unlike the minus buttons.
        curAmount += minAmount;
        txtAmount.SetText(curAmount.ToString());
    }

    void onDoublePlus()
    {
        curAmount += (minAmount * 5);
        txtAmount.SetText(curAmount.ToString());
    }

    void onCreateAuction()
    {
        int gems = 0;
        int credits = 0;

        // A badge is identified by its own type and my_id. For an auction item, the currency in
        // secondary_type is sent instead, with an empty id.
        string secondary_type = sellableItem.type;
        string secondary_my_id = sellableItem.my_id;
        if(sellableItem.type == "auction")
        {
            secondary_type = sellableItem.secondary_type;
            secondary_my_id = string.Empty;
        }

        // Exactly one of credits or gems carries curAmount, chosen by bIsCoin.
        if (bIsCoin)
            credits = curAmount;
        else
            gems = curAmount;
        
        BusyIndicatorBox.instance.ShowWithoutBackground();
        // Sends the "en" title, the "icon_url_300" image, the item's own gem and credit prices and
        // the chosen price, with callbackCreateAuction as the reply handler.
        AldaRex.PR_Auction.CreateNewAuction(sellableItem.title.ParseString("en"),
            sellableItem.images.ParseString("icon_url_300"), secondary_type,
            6, sellableItem.gems, sellableItem.credits, secondary_my_id,
            gems, credits, callbackCreateAuction);
    }

    protected int callbackCreateAuction(WWW www)
    {
        // Hidden before branching, so the indicator closes on every reply path.
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int resultCode = -1;

            JObject data = PR_Resource.LoadJData(www.text, out resultCode);

            // Any code other than 200 shows nothing and leaves the box open.
            if (resultCode == 200)
            {
                UI_MessageBox.instance.Show(null, "ID_Successful", "ID_NewAuctionCreated", MessageBoxType.OK, -1, true);
                Hide();

                // Tells PR_Events listeners that an auction was created.
                PR_Events.FireAuctionCreatedEvent(true);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error);
        }

        return 0;
    }
}
