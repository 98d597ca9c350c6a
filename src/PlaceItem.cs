/*
 * Pooled row that shows the avatar sprite for one AvaterType and reports a click to its parents.
 */
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class PlaceItem : PoolObject
{
	public Image imgIcon;
	public UI_Button btnItem;

	protected AvaterType avaterType;

	protected override void Started() {
		base.Started ();
		btnItem.AddEventListener (gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Initialise(AvaterType avaterType) {
		this.avaterType = avaterType;
		imgIcon.sprite = MyIconManager.instance.GetAvaterSprite(avaterType);
	}

	private void onItemClicked() {
		// DontRequireReceiver lets the click pass silently when no parent defines
		// OnPlaceItemClicked. The parent receives this item, so it can read avaterType from a
		// subclass or the same assembly.
		SendMessageUpwards ("OnPlaceItemClicked", this, SendMessageOptions.DontRequireReceiver);
	}
}
