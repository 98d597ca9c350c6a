/*
 * Pooled sticker button. Initialise shows a default sprite until the sticker's icon loads, and a
 * click broadcasts StickerSelected through Messenger with this item, so listeners can read its
 * sticker property.
 */
using UnityEngine;
using AldaRex;

public class StickerItem : PoolObject
{
	public UI_Button btnSticker;
	public UI_Image imgIcon;

	public PR_Sticker sticker { get; set; }

	protected override void Started () {
		base.Started ();
		btnSticker.AddEventListener (gameObject, "onSticker", "onSelectionChanged");
	}

	public void Initialise(PR_Sticker sticker, Sprite defaultSprite) {
		this.sticker = sticker;
		imgIcon.AssignDefault (defaultSprite);
		imgIcon.LoadImage (sticker.images.ParseString ("icon_url_300", false), false);
	}

	private void onSticker() {
		Messenger<StickerItem>.Invoke ("StickerSelected", this);
	}
}
