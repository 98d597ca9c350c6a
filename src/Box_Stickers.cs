/*
 * Shows the player's sticker groups as swipeable pages. Show requests the groups, and
 * callbackItems despawns the old pages and spawns one page per returned group. Those pages are
 * handed to the scroll snap. pages and stickerGroups stay index-aligned, so one page index picks
 * both a page and its group. Only the first page is filled at once; others fill when the scroll
 * snap selects them. Buy hides the box and opens the sticker store.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Box_Stickers : HUDBox {
	static Box_Stickers s_Instance = null;
	public static Box_Stickers instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_Stickers)) as Box_Stickers;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public Transform parentItems;
	public FontSelector txtTitle;
	public GameObject objNoStickers;
	public UI_Button btnBuy;

	public UnityEngine.UI.Extensions.HorizontalScrollSnap horizontalScrollSnap;

	/// <summary>
	/// Parallel lists: entry i of pages shows entry i of stickerGroups.
	/// </summary>
	List<StickerPage> pages = new List<StickerPage>();
	List<PR_StickerGroup> stickerGroups = new List<PR_StickerGroup>();

	protected override void OnScriptEnable ()
    {
		base.OnScriptEnable ();
	}

	protected override void Started ()
    {
		base.Started ();

		// Both page events fill the selected page and set the title, so a page can be filled more
		// than once.
		horizontalScrollSnap.OnSelectionPageChangedEvent.AddListener (OnPageChanged);
		horizontalScrollSnap.OnSelectionChangeEndEvent.AddListener (OnPageChangeEnd);

		btnBuy.AddEventListener (gameObject, "onBuy", "onSelectionChanged");
	}

	public override void Show ()
	{
		base.Show ();

		// Hidden while the request runs. The callback shows it again when a 200 response has no
		// groups.
		objNoStickers.SetActive (false);

		PR_StickerGroup.GetMyItems ("updated_at", -1, 0, 10, callbackItems);
	}

	void onBuy()
	{
		Hide ();

		Box_BottomBar.instance.GoToStore (ShopItemType.Stickers);
	}

	void OnPageChanged(int pageIndex)
	{
		pages [pageIndex].Initialise (stickerGroups [pageIndex]);

		txtTitle.SetText (stickerGroups [pageIndex].localised_title, false);
	}

	void OnPageChangeEnd(int pageIndex)
	{
		pages [pageIndex].Initialise (stickerGroups [pageIndex]);

		txtTitle.SetText (stickerGroups [pageIndex].localised_title, false);
	}

	protected virtual int callbackItems (WWW www)
	{
		if (string.IsNullOrEmpty (www.error)) {
			int code = -1;
			JArray resultJsonArray = PR_Resource.LoadJDataArray (www.text, out code);

			// Old pages are despawned on any response without a transport error, before the result
			// code is checked.
			foreach(StickerPage page in pages) {
				page.DeSpawn ();
			}

			pages.Clear ();
			stickerGroups.Clear ();

			if (code == 200) {
				int i = 0;

				// Sized to the result count so index i holds the page spawned in the same loop
				// pass.
				horizontalScrollSnap.ChildObjects = new GameObject[resultJsonArray.Count];

				foreach (JObject result in resultJsonArray) {
					PR_StickerGroup stickerGroup = new PR_StickerGroup (result);

					StickerPage page = SpawnManager.instance.SpawnStickerPage ();
					page.transform.SetParent (parentItems, false);
					page.transform.localPosition = new Vector3 (0, 0, 0);
					page.transform.localScale = new Vector3 (1, 1, 1);
					horizontalScrollSnap.ChildObjects [i] = page.gameObject;

					pages.Add (page);

					stickerGroups.Add (stickerGroup);

					i++;
				}

				// With zero groups, the title keeps its previous text.
				if (resultJsonArray.Count > 0) {
					pages [0].Initialise (stickerGroups [0]);

					txtTitle.SetText (stickerGroups [0].localised_title, false);
				}

				if (resultJsonArray.Count > 0) {
					objNoStickers.SetActive (false);
				} else {
					objNoStickers.SetActive (true);
				}

				horizontalScrollSnap.UpdateLayout ();
			} else {
				// The scroll snap lets go of the removed pages too.
				horizontalScrollSnap.ChildObjects = new GameObject[0];
				horizontalScrollSnap.UpdateLayout ();
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			// The error is logged only outside release builds. The message box shows it either
			// way.
			if (!PR_Config.bReleaseVersion) {
				Debug.Log (www.error);
			}

			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
		}

		// Always returns 0.
		return 0;
	}
}
