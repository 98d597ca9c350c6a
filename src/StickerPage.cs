/*
 * Fills a fixed set of StickerItem slots from one server request for a sticker group. Slots with
 * no sticker stay hidden, and request or server errors appear in a message box.
 */
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;

public class StickerPage : PoolObject
{
	public StickerItem[] items;
	public Sprite defaultSprite;

	private PR_StickerGroup stickerGroup;
	private bool bInitialised;

	public void Initialise(PR_StickerGroup stickerGroup) {
		this.stickerGroup = stickerGroup;
		// Only the first call fetches. Later calls replace stickerGroup but keep the stickers
		// already shown.
		if (!bInitialised) {
			bInitialised = true;
			PR_Sticker.GetItems (stickerGroup.my_id, "updated_at", -1, 0, 8, callbackItems);
		}
	}

	/// <summary>
	/// All slots are hidden first, then filled in reply order. Stickers beyond items.Length are
	/// built but not shown. With 5 slots and 7 stickers, slots 0 to 4 show the first five.
	/// </summary>
	protected virtual int callbackItems(WWW www) {
		if (string.IsNullOrEmpty (www.error)) {
			int code = -1;
			foreach (StickerItem item in items) {
				item.gameObject.SetActive (false);
			}

			JArray data = PR_Resource.LoadJDataArray (www.text, out code);
			if (code == (int)HttpCode.KEY_SUCCESS) {
				int i = 0;
				foreach (JObject jsticker in data) {
					PR_Sticker sticker = new PR_Sticker (jsticker);
					if (i < items.Length) {
						items [i].gameObject.SetActive (true);
						items [i].Initialise (sticker, defaultSprite);
					}
					i++;
				}
			} else {
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK);
			}
		}
		else {
			if (!PR_Config.bReleaseVersion) {
				Debug.Log (www.error);
			}
			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK);
		}

		return 0;
	}
}
