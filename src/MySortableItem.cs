/*
 * Slot at a given index in the player's list of sellable items. ResetItem empties the slot, and
 * Initialise fills it with an item and the listener to notify. Clicking an empty slot closes the
 * extended profile, turns on badge-choosing mode with this slot's index in GlobalVariables, and
 * opens Box_MyThings. Clicking a filled slot opens Box_MoreMySellableItem for its item.
 */
using UnityEngine;

public class MySortableItem : PoolObject
{
	public UI_Image imgIcon;
	public Sprite defaultSprite;
	public UI_Button btnItem;

	protected AldaRex.PR_MySellableItem sellableItem = null;
	protected GameObject listener = null;
	protected int index = -1;

	protected override void Started ()
	{
		base.Started ();
		
		btnItem.AddEventListener (gameObject, "onItemClicked");
	}

	public void ResetItem (int index)
	{
		this.index = index;
		imgIcon.AssignDefault (defaultSprite);
		sellableItem = null;
	}

	public void Initialise (int index, GameObject listener, AldaRex.PR_MySellableItem sellableItem)
	{
		this.index = index;
		this.sellableItem = sellableItem;
		this.listener = listener;

		imgIcon.AssignDefault(defaultSprite);
		imgIcon.LoadImage ( AldaRex.PR_Utility.ParseString (sellableItem.images, "icon_url_300"), false);
	}

	void onItemClicked ()
	{
		if (sellableItem == null)
		{
			// lastMenu is set to MyProfileMenu before the profile box is hidden.
			GlobalVariables.lastMenu = MenuType.MyProfileMenu;
			Box_MyProfileExtended.instance.Hide ();

			GlobalVariables.bChoosingBadges = true;
			GlobalVariables.mySellableItemIndex = index;

			Box_MyThings.instance.Show ();
		} else
			Box_MoreMySellableItem.instance.Show (listener, sellableItem);
	}

	/// <summary>
	/// Relays the deletion to the listener given in Initialise. The listener stays null after only
	/// ResetItem, so this relies on Initialise having run.
	/// </summary>
	void OnSellableItemDeleted ()
	{
		listener.SendMessage ("OnSellableItemDeleted");
	}
}
