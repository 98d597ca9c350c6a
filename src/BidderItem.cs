/*
 * List entry for one auction bid. Initialise shows the bidder's name, an image loaded from the
 * bid's fb_id and the bid amount. Started wires the item and message buttons, whose handlers have
 * empty bodies.
 */
using UnityEngine;

public class BidderItem : PoolObject
{
	public UI_Button btnItem;
    public UI_Button btnMessage;
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtAmount;

	protected override void Started ()
	{
		base.Started ();
		
		btnItem.AddEventListener (gameObject, "onItemClicked");
        btnMessage.AddEventListener (gameObject, "onMessage");
	}

    public void Initialise(AldaRex.PR_AuctionBid auctionBid)
	{
        txtTitle.SetText(auctionBid.player_name);
		imgIcon.LoadImage (auctionBid.fb_id, true);

		txtAmount.SetText ( "Amount : " + auctionBid.bid_amount );
	}

    void onItemClicked()
    {
    }

    void onMessage()
    {
        
    }
}
