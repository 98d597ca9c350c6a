/*
 * Entry in the player's owned sellable items, working in two modes set by
 * GlobalVariables.bChoosingBadges. In choosing mode, the button reads ID_Put, items already in
 * mySellableItemIDs are marked in use, and pressing sends UpdateItem to put this item into the
 * slot at mySellableItemIndex. Outside choosing mode, the button reads ID_Use and the item
 * matching BadgeID is marked in use.
 */
using UnityEngine;

public class MyThingItem : PoolObject
{
	public UI_Image imgIcon;
	public GameObject objUsing;
	public UI_Button btnUse;

	AldaRex.PR_SellableItem sellableItem;

	protected override void Started ()
	{
		base.Started ();
		btnUse.AddEventListener (gameObject, "onUseClicked");
	}

	public void Initialise (AldaRex.PR_SellableItem sellableItem)
	{
		this.sellableItem = sellableItem;

		imgIcon.LoadImage ( AldaRex.PR_Utility.ParseString (sellableItem.images, "icon_url_300"), false, gameObject);

		objUsing.gameObject.SetActive (false);
		btnUse.gameObject.SetActive (false);

		// Outside choosing mode the button stays hidden in every case, so only the in-use marker
		// can change.
		if (sellableItem.my_id == AldaRex.PR_Profile.BadgeID)
			objUsing.gameObject.SetActive (true);
		else
		{
			btnUse.gameObject.SetActive (false);
		}

		// In choosing mode the in-use state comes from mySellableItemIDs, replacing the BadgeID
		// check above.
		if (GlobalVariables.bChoosingBadges)
		{
			btnUse.SetText ("ID_Put", true);
			if (GlobalVariables.mySellableItemIDs.Contains (sellableItem.my_id))
			{
				objUsing.gameObject.SetActive (true);
				btnUse.gameObject.SetActive (false);
			} 
			else
			{
				objUsing.gameObject.SetActive (false);
				btnUse.gameObject.SetActive (true);
			}

		}
		else
			btnUse.SetText ("ID_Use", true);
	}

	void onUseClicked ()
	{
		if (GlobalVariables.bChoosingBadges)
		{
			// callBackUpdateItem receives the server's reply.
			AldaRex.PR_MySellableItem.UpdateItem (GlobalVariables.mySellableItemIndex, sellableItem.my_id, callBackUpdateItem);
		} else
			objUsing.gameObject.SetActive (true);
	}

	void OnImageDownloaded ()
	{
		
	}

	/// <summary>
	/// Parents are told only on status 200; server errors and transport errors show a message box.
	/// </summary>
	protected int callBackUpdateItem (WWW www)
	{
		if (string.IsNullOrEmpty (www.error))
		{
			BusyIndicatorBox.instance.Hide ();
			int status_code = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out status_code);
			if (status_code == 200)
			{
				// DontRequireReceiver keeps this silent when no parent handles
				// OnMySellableItemUpdated.
				SendMessageUpwards ("OnMySellableItemUpdated", true, SendMessageOptions.DontRequireReceiver);
			} else
			{
				UI_MessageBox.instance.Show (null, "Error", www.text);
			}
		}
		else
		{
			BusyIndicatorBox.instance.Hide ();
			UI_MessageBox.instance.Show (null, "Error", www.error);
		}

		return 0;
	}
}
