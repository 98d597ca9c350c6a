/*
 * Bid form for an existing auction. Show(auction) picks the currency the auction uses and proposes
 * an opening bid 10% above the minimum, or 10% above the highest bid if one exists. lastAmount, a
 * tenth of the minimum, is both the step for the plus and minus buttons and the floor when
 * decreasing. onCreateNewBid sends curAmount as credits or gems. callbackCreateNewBid shows a
 * toast, fires the bid event and hides the box on a 200 result.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_CreateNewBid : HUDBox
{
    public GameObject objCoins;
    public GameObject objGems;

    public UI_Button btnMinus;
    public UI_Button btnDoubleMinus;
    public UI_Button btnPlus;
    public UI_Button btnDoublePlus;
    public UI_Button btnCreateNewBid;

    public FontSelector txtTitle;
    public FontSelector txtAmount;

    PR_Auction auction = null;

    /// <summary>
    /// lastAmount is the step and lower bound, and curAmount is the bid being edited. bIsCoin
    /// decides whether the bid is sent as credits or gems.
    /// </summary>
    int lastAmount;
    int curAmount;
    bool bIsCoin;

    // STATIC VARIABLES
    private static Box_CreateNewBid s_Instance = null;
    public static Box_CreateNewBid instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CreateNewBid)) as Box_CreateNewBid;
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

        btnMinus.AddEventListener(this.gameObject, "onMinus", "onSelectionChanged");
        btnDoubleMinus.AddEventListener(this.gameObject, "onDoubleMinus", "onSelectionChanged");
        btnPlus.AddEventListener(this.gameObject, "onPlus", "onSelectionChanged");
        btnDoublePlus.AddEventListener(this.gameObject, "onDoublePlus", "onSelectionChanged");
        btnCreateNewBid.AddEventListener(this.gameObject, "onCreateNewBid", "onSelectionChanged");
    }

    public void Show(PR_Auction auction)
    {
        base.Show();

        this.auction = auction;
        curAmount = 0;
        objCoins.gameObject.SetActive(false);
        objGems.gameObject.SetActive(false);

        txtTitle.SetText(auction.title);
        // With no bids yet, the bid opens at the minimum plus a tenth. For example, a minimum of
        // 500 credits gives 550 with a step of 50. Integer division gives a step of 0 for minimums
        // below 10.
        if (auction.highest_bid_credits == 0 && auction.highest_bid_gems == 0)
        {
            // Credits are used whenever minimum_credits is positive; otherwise gems are used, even
            // if minimum_gems is 0.
            if (auction.minimum_credits > 0)
            {
                objCoins.gameObject.SetActive(true);

                curAmount += auction.minimum_credits + auction.minimum_credits / 10;

                lastAmount = auction.minimum_credits / 10;

                bIsCoin = true;
            }
            else
            {
                objGems.gameObject.SetActive(true);

                curAmount += auction.minimum_gems + auction.minimum_gems / 10;

                lastAmount = auction.minimum_gems / 10;

                bIsCoin = false;
            }
        }
        else
        {
            // Both checks run, so if both currencies have bids, gems come second and set
            // curAmount, lastAmount and bIsCoin. Both icons are then shown.
            if (auction.highest_bid_credits > 0)
            {
                objCoins.gameObject.SetActive(true);

                // The step still comes from the minimum. For example, a minimum of 500 and a
                // highest bid of 800 give a bid of 880 and a step of 50.
                lastAmount = auction.minimum_credits / 10;
                curAmount = auction.highest_bid_credits + auction.highest_bid_credits / 10;

                bIsCoin = true;
            }

            if (auction.highest_bid_gems > 0)
            {
                objGems.gameObject.SetActive(true);

                lastAmount = auction.minimum_gems / 10;
                curAmount = auction.highest_bid_gems + auction.highest_bid_gems / 10;

                bIsCoin = false;
            }
        }

        txtAmount.SetText(curAmount.ToString());
    }

    void onMinus()
    {
        curAmount -= lastAmount;
        // The floor is lastAmount: from 100 with step 50 the bid drops to 50 and stays there.
        curAmount = Mathf.Clamp(curAmount, lastAmount, 10000000);
        txtAmount.SetText(curAmount.ToString());
    }

    void onDoubleMinus()
    {
        // Five steps down with the same floor: 880 minus 250 gives 630.
        curAmount -= (lastAmount * 5);
        curAmount = Mathf.Clamp(curAmount, lastAmount, 10000000);
        txtAmount.SetText(curAmount.ToString());
    }

    void onPlus()
    {
        curAmount += lastAmount;
        txtAmount.SetText(curAmount.ToString());
    }

    void onDoublePlus()
    {
        curAmount += (lastAmount * 5);
        txtAmount.SetText(curAmount.ToString());
    }

    void onCreateNewBid()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        int credits = 0;
        int gems = 0;

        if (bIsCoin)
            credits = curAmount;
        else
            gems = curAmount;

        // auction.my_id identifies the auction, and only one of gems or credits is non-zero.
        PR_Auction.CreateNewBid(auction.my_id, gems, credits, callbackCreateNewBid);
    }

    
    protected int callbackCreateNewBid(WWW www)
    {
        // Hidden before branching so the indicator always closes. A non-200 code leaves the box
        // open with no message.
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int resultCode = -1;

            JObject data = PR_Resource.LoadJData(www.text, out resultCode);

            if (resultCode == 200)
            {
                ToastBox.instance.Show("ID_NewBidCreated");
                PR_Events.FireAuctionBidEvent(true);

                Hide();
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error);
        }

        return 0;
    }
}
