/*
 * Shows the shop tabs and fills parentItems with rows for the chosen category. Every Show overload
 * refreshes the coin and gem counts and calls LoadItems, and each tab button calls LoadItems with
 * its own type. Coins and Gems rows are built at once from the configuration's IAP list. The other
 * types are fetched from the server: the first 20 items, sorted by updated_at. Each request is
 * tagged with loadRequestId so that only the reply to the latest load reaches callbackItems.
 * onBack either just hides the box, when it was opened with bHideOnly, or returns to
 * GlobalVariables.lastMenu.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;

public class Box_Shop : BottomTabBox {
	#region Singleton
	private static Box_Shop s_Instance = null;
	public static Box_Shop instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_Shop ) ) as Box_Shop;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
				}
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	#endregion

	public UI_ToggleButton btnGems;
	public UI_ToggleButton btnCoins;
	public UI_ToggleButton btnBadges;
	public UI_ToggleButton btnCars;
	public UI_ToggleButton btnStickers;
	public RectTransform parentItems;
	public FontSelector txtCoins;
	public FontSelector txtGems;

	/// <summary>
	/// Set by Show(bool) and cleared by onBack, so it affects a single back press only.
	/// </summary>
	bool bHideOnly = false;
	bool bInitialised = false;

	ArrayList itemsList = new ArrayList();
	/// <summary>
	/// Increases on every load so that replies to earlier loads can be recognised and ignored.
	/// </summary>
	int loadRequestId = 0;
	/// <summary>
	/// The type that was last loaded. Show() and Show(bool) reload it, and on the very first show
	/// it holds the enum's default value.
	/// </summary>
	ShopItemType shopItemType;

	protected override void Started()
	{
		base.Started();

		btnGems.AddEventListener(gameObject, "onGems");
		btnCoins.AddEventListener(gameObject, "onCoins");
		btnBadges.AddEventListener(gameObject, "onBadges");
		btnCars.AddEventListener(gameObject, "onCars");
		btnStickers.AddEventListener(gameObject, "onStickers");
	}

	public override void Show()
	{
		base.Show();

		txtCoins.SetText(GlobalVariables.Player.credits.ToString(), false);
		txtGems.SetText(GlobalVariables.Player.gems.ToString(), false);

		// IAP is initialised only in this overload, and only when the network country code is not
		// "mm"; the other two overloads skip it.
		if( PR_NativeWrapper.NetworkCountryISO != "mm" )
		{
			PR_IAPManager.instance.InitialiseIAP();
		}

		LoadItems(shopItemType);
	}

	public override void Show(bool bHideOnly)
	{
		base.Show();

		txtCoins.SetText(GlobalVariables.Player.credits.ToString(), false);
		txtGems.SetText(GlobalVariables.Player.gems.ToString(), false);

		this.bHideOnly = bHideOnly;
		LoadItems(shopItemType);
	}

	/// <summary>
	/// Declared with new, so this overload is reached only through a Box_Shop reference, not
	/// through a base-class one.
	/// </summary>
	public new void Show(ShopItemType shopItemType)
	{
		base.Show();

		txtCoins.SetText(GlobalVariables.Player.credits.ToString(), false);
		txtGems.SetText(GlobalVariables.Player.gems.ToString(), false);
		
		this.shopItemType = shopItemType;
		LoadItems(shopItemType);
	}

	protected override void OnScriptEnable()
	{
		base.OnScriptEnable();
		// The handler is added on enable and removed on disable, so the static event holds no
		// reference while the box is disabled.
		PR_Events.onPlayerRefresh += onPlayerRefresh;
	}
	
	protected override void OnScriptDisable()
	{
		base.OnScriptDisable();
		PR_Events.onPlayerRefresh -= onPlayerRefresh;
	}

	void onPlayerRefresh(bool val)
	{
		// A refresh that arrives while the box is inactive leaves the counts and the busy
		// indicator untouched.
		if(bActive == false)
			return;

		BusyIndicatorBox.instance.Hide();
		txtCoins.SetText(GlobalVariables.Player.credits.ToString(), false);
		txtGems.SetText(GlobalVariables.Player.gems.ToString(), false);
	}
	
	#region Event Listeners
	void onGems()
	{
		LoadItems(ShopItemType.Gems);
	}
	
	void onCoins()
	{
		LoadItems(ShopItemType.Coins);
	}
	
	void onBadges()
	{
		LoadItems(ShopItemType.Badges);
	}

	void onHouses()
	{
		LoadItems(ShopItemType.Houses);
	}
	
	void onCars()
	{
		LoadItems(ShopItemType.Cars);
	}

	void onStickers()
	{
		LoadItems(ShopItemType.Stickers);
	}
	#endregion

	void LoadItems(ShopItemType type)
	{
		// Rows are cleared before any load starts, so switching tabs empties the list while a
		// server request is pending.
		foreach(ShopItem item in itemsList)
			item.DeSpawn();
		itemsList.Clear();
		// Example: loading Badges takes id 1, then Cars takes id 2 before the Badges reply
		// arrives. The Badges callback sees 1 != 2 and is dropped.
		int requestId = ++loadRequestId;

		Debug.Log("Loading type : " + type);

		// Set before the request goes out, so that callbackItems builds rows for this type.
		shopItemType = type;

		if( type == ShopItemType.Coins || type == ShopItemType.Gems )
		{
			JArray iapList = MyConfigurationsManager.instance.GetIAPList(type);
			
			foreach(JObject json in iapList)
			{
				IAPItem item = new IAPItem(json);
				
				ShopItem shopItem = SpawnManager.instance.SpawnShopItem(Vector3.zero);
				// If the spawner returns null, that entry is skipped and not added to itemsList.
				if(shopItem != null)
				{
					shopItem.Initialise(item);
					shopItem.transform.SetParent(parentItems, false);
					shopItem.transform.localPosition = new Vector3(0,0,0);
					shopItem.transform.localScale = new Vector3(1,1,1);
					
					itemsList.Add(shopItem);
				}
			}
		}
		else if( type == ShopItemType.Stickers )
		{
			BusyIndicatorBox.instance.ShowWithoutBackground();
			// The lambda captures this load's requestId, so its reply can later be compared with
			// the newest id.
			PR_StickerGroup.GetItems("updated_at", -1, 0, 20, w => callbackItemsIfCurrent(w, requestId));
		}
		else
		{
			BusyIndicatorBox.instance.ShowWithoutBackground();
			switch(type)
			{
			// The type string picks the server category; the sort field, order, offset and count
			// are the same for each.
			case ShopItemType.Badges: PR_SellableItem.GetItems("badge", true, "updated_at", -1, 0, 20, w => callbackItemsIfCurrent(w, requestId)); break;
			case ShopItemType.Houses: PR_SellableItem.GetItems("house", true, "updated_at", -1, 0, 20, w => callbackItemsIfCurrent(w, requestId)); break;
			case ShopItemType.Cars: PR_SellableItem.GetItems("car", true, "updated_at", -1, 0, 20, w => callbackItemsIfCurrent(w, requestId)); break;
			}
		}
	}

	protected override void onBack()
	{
		Hide();
		
		if(bHideOnly == true)
		{
			bHideOnly = false;
		}
		else
		{
			// Which box opens on back depends on GlobalVariables.lastMenu. A ShopMenu value goes
			// to the main menu; any other value other than DashboardMenu is recreated directly.
			if( GlobalVariables.lastMenu == MenuType.DashboardMenu )
			{
				Box_Dashboard.instance.Show();
			}
			else if( GlobalVariables.lastMenu == MenuType.ShopMenu )
			{
				// back to main menu
				if(MainMenuManager.instance != null)
				{
					MainMenuManager.instance.CreateBox( MenuType.MainMenu );
				}
			}
			else
			{
				if(MainMenuManager.instance != null)
				{
					MainMenuManager.instance.CreateBox( GlobalVariables.lastMenu );
				}
			}
		}
	}

	#region WWW Callbacks
	/// <summary>
	/// Passes the reply on only if no newer load has started since the request was made.
	/// </summary>
	private int callbackItemsIfCurrent(WWW www, int requestId)
	{
		if(requestId != loadRequestId)
		{
			// A dropped reply hides the busy indicator only when the current type is Coins or
			// Gems. Those loads never show an indicator, so one left over from the older request
			// would otherwise stay up. A newer server load keeps its indicator until its own reply
			// arrives.
			if(shopItemType == ShopItemType.Coins || shopItemType == ShopItemType.Gems)
				BusyIndicatorBox.instance.Hide();
			return 0;
		}
		return callbackItems(www);
	}

	/// <summary>
	/// Replies to earlier loads are filtered out before reaching here, so rows are built using
	/// the shopItemType that was requested.
	/// </summary>
	protected virtual int callbackItems(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			JArray data = PR_Resource.LoadJDataArray(www.text, out returnedCode);
			if(returnedCode == 200)
			{
				foreach(JObject json in data)
				{
					ShopItem shopItem = null;
					// Entries are parsed by the shopItemType of the latest load: sticker groups
					// for Stickers, sellable items otherwise.
					if( shopItemType == ShopItemType.Stickers )
					{
						PR_StickerGroup stickerItem = new PR_StickerGroup(json);

						shopItem = SpawnManager.instance.SpawnShopItem(Vector3.zero);
						if(shopItem != null)
						{
							shopItem.Initialise(stickerItem, stickerItem.toIAPItem());

							shopItem.transform.SetParent(parentItems, false);
							shopItem.transform.localPosition = Vector3.zero;
							shopItem.transform.localScale = new Vector3(1,1,1);
							
							itemsList.Add(shopItem);
						}
					}
					else
					{
						PR_SellableItem item = new PR_SellableItem(json);

						// A badge the player already owns, meaning it is in sellable_item_ids,
						// gets no row. Cars use the large row, and every other type uses the
						// normal one.
						if(item.type == "badge")
						{
							if(GlobalVariables.Player.sellable_item_ids.Contains(item.my_id) == false)
								shopItem = SpawnManager.instance.SpawnShopItem(Vector3.zero);
						}
						else if(item.type == "car")
						{
							shopItem = SpawnManager.instance.SpawnShopItemLarge(Vector3.zero);
						}
						else
						{
							shopItem = SpawnManager.instance.SpawnShopItem(Vector3.zero);
						}

						if(shopItem != null)
						{
							shopItem.Initialise(item, item.toIAPItem());
							
							shopItem.transform.SetParent(parentItems, false);
							shopItem.transform.localPosition = Vector3.zero;
							shopItem.transform.localScale = new Vector3(1,1,1);
							
							itemsList.Add(shopItem);
						}
					}
				}
			}
			else
			{
				// something is not right?
				UI_MessageBox.instance.Show(gameObject, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
			}
		}
		else
		{
			// The raw error is logged only in builds where PR_Config.bReleaseVersion is false.
			if(PR_Config.bReleaseVersion == false)
				Debug.Log(www.error);

			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(gameObject, 
			                            "Error", 
			                            www.error, 
			                            MessageBoxType.OK,
			                            -1,
			                            false);
		}
		return 0;
	}
	#endregion
}
