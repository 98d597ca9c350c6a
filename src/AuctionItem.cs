/*
 * List entry for one auction. Initialise keeps the auction record and fills the title, image,
 * owner name, bidder count and time left from it. The button wired in Started sends that record up
 * the hierarchy.
 */
using UnityEngine;

public class AuctionItem : PoolObject
{
	public UI_Button btnAuction;
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtOwner;
	public FontSelector txtBids;
	public FontSelector txtEndIn;
	
	protected AldaRex.PR_Auction auction = null;

	protected override void Started ()
	{
		base.Started ();
		
		btnAuction.AddEventListener (gameObject, "onAuctionClicked");
	}

	public void Initialise (AldaRex.PR_Auction auction)
	{
		this.auction = auction;
        txtTitle.SetText( auction.title );
		imgIcon.LoadImage (auction.image_url);
        txtOwner.SetText( AldaRex.PR_Utility.ParseString( auction.owner_player, "name" ) );
		txtBids.SetText ("Bidders : " + auction.num_bidders);
		txtEndIn.SetText ( auction.ended_at.toHumanReadableTimeLeft () );
	}

	void onAuctionClicked ()
	{
		// DontRequireReceiver lets the click pass silently when no parent handles
		// AuctionItemClicked.
		SendMessageUpwards ("AuctionItemClicked", auction, SendMessageOptions.DontRequireReceiver);
	}
}
