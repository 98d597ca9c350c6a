/*
 * Shows one item that can be put up for auction, with its localised title, icon and a type
 * description. A click sends the item's data to a parent through onSellableItemClicked.
 */
using UnityEngine;
using System;
using AldaRex;

public class SellableItem : PoolObject
{
	public UI_Button btnAuction;
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtDescription;
	protected PR_SellableItem sellableItem;

	protected override void Started() {
		base.Started ();
		btnAuction.AddEventListener (gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Initialise(PR_SellableItem sellableItem) {
		this.sellableItem = sellableItem;
        
		txtTitle.SetText (sellableItem.localised_title, false);
		imgIcon.LoadImage (sellableItem.images.ParseString ("icon_url_300", false), false);
        // Badges show their secondary type. Other items map coin and gem to Coins and Gems. Any
        // other secondary type leaves the description as it already was, which on a reused pooled
        // row is its last text.
        if (sellableItem.type == "badge")
        {
            txtDescription.SetText("Type : " + sellableItem.secondary_type, false);
        }
        else if (sellableItem.secondary_type == "coin")
        {
            txtDescription.SetText("Type : Coins", false);
        }
        else if (sellableItem.secondary_type == "gem")
        {
            txtDescription.SetText("Type : Gems", false);
        }
    }

	private void onItemClicked() {
		// The parent receives the data object, not this row.
		SendMessageUpwards ("onSellableItemClicked", sellableItem);
	}
}
