/*
 * Fills two shop lists on first show. Cars come from dataListCars, skipping any whose sku appears
 * in the player's item list string. Tickets come from dataListTickets without filtering.
 * bInitialised keeps items from being spawned twice. Going back hides the box and, unless it was
 * opened with bHideOnly set, reopens the last menu.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using AldaRex;
using System;

public class Box_Special : HUDBox {
	static Box_Special s_Instance = null;
	public static Box_Special instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_Special)) as Box_Special;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public TextAsset configCars;
	public TextAsset configTickets;
	public TextAsset configExperiences;

	public RectTransform parentCars;
	public RectTransform parentTickets;

	public JArray dataListCars{ get; set; }
	public JArray dataListTickets{ get; set; }
	public JArray dataListExps{ get; set; }

	/// <summary>
	/// Set by Show(bool) and reset to false by onBack.
	/// </summary>
	bool bHideOnly = false;

	bool bInitialised = false;

	/// <summary>
	/// These empty overrides stop the base Awaked and Started from running.
	/// </summary>
	protected override void Awaked ()
    {
	}

	protected override void Started ()
	{
	}

	public override void Show ()
	{
		base.Show ();

		Initialise ();
	}

	void Initialise()
	{
		if (!bInitialised) {
			string itemListString = PR_Player.Player.itemListString ();

			foreach (JObject token in this.dataListCars) {

				IAPItem item = new IAPItem (token);

				// Substring test on the joined item string: an sku counts as owned if its text
				// appears anywhere in it.
				if (!itemListString.Contains (item.sku)) {

					ShopItem shopItem = SpawnManager.instance.SpawnShopItemLarge (Vector3.zero);
					shopItem.Initialise (item);
					shopItem.transform.SetParent (parentCars, false);
					// Reset after SetParent so each item starts at the parent's origin with unit
					// scale.
					shopItem.transform.localPosition = new Vector3 (0, 0, 0);
					shopItem.transform.localScale = new Vector3 (1, 1, 1);
				}
			}

			foreach (JObject token in this.dataListTickets) {

				IAPItem item = new IAPItem (token);

				ShopItem shopItem = SpawnManager.instance.SpawnShopItem(Vector3.zero);
				shopItem.Initialise (item);
				shopItem.transform.SetParent (parentTickets, false);
				shopItem.transform.localPosition = new Vector3 (0, 0, 0);
				shopItem.transform.localScale = new Vector3 (1, 1, 1);
			}

			bInitialised = true;
		}
	}

	public void Show(bool bHideOnly)
	{
		base.Show ();

		if(!bInitialised) {
			Initialise ();
		}

		// Set after Initialise and read only by onBack.
		this.bHideOnly = bHideOnly;
	}

	protected override void onBack ()
    {
		Hide ();

		if (!bHideOnly) {
			MainMenuManager.instance.CreateBox (GlobalVariables.lastMenu);
		}

		// Reset so the next plain Show goes back to the last menu on exit.
		bHideOnly = false;
    }
}
