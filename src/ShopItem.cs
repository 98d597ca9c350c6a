/*
 * One shop row that displays an IAP item and runs its purchase. Initialise fills the labels and
 * price from the item, and the overloads then attach a sellable item or a sticker group so
 * CheckItem can swap the price for a Use button or an in-use marker once it is owned. onBuy checks
 * connectivity, then callbackInternetConnection either spends gems through a server call or hands
 * real-money packs to the payment-provider box or the IAP manager, and callbackAddCredits finishes
 * the gem purchases. Rows stay in step through the OnCheckItem message, which every enabled row
 * answers by rerunning CheckItem.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using System;
using System.Net;
using UnityEngine.Purchasing;

public class ShopItem : PoolObject
{
		public UI_Button btnBuy;
		public UI_Button btnUse;
		public UI_Image imgIcon;
		public Sprite defaultSprite;
		public FontSelector txtTitle;
		public FontSelector txtDescription;
		public FontSelector txtPrice;
		public GameObject objGems;
		public GameObject objCoins;
		public GameObject objMoneyPoints;
		public GameObject objUsing;

	private IAPItem item;
	private PR_SellableItem sellableItem;
	private PR_StickerGroup stickerGroup;

	protected override void Started ()
	{
		btnBuy.AddEventListener (gameObject, "onBuy", "onSelectionChanged");
		btnUse.AddEventListener (gameObject, "onUse", "onSelectionChanged");
	}

	public void Initialise (IAPItem item)
	{
			// Gem packs get promotion credits applied to the passed item itself: 100 credits
			// become 200 on the first-time promotion, and 101 becomes 151 on the second (151.5
			// truncated by the int cast).
			if (item.iap_type == "gem" || item.iap_type == "gems") {
				if (GlobalVariables.usingFirstTimePromotion) {
					item.credits *= 2;
				} else if (GlobalVariables.usingSecondTimePromotion) {
					float value = item.credits * 1.5f;
					item.credits = ((int)value);
				}
			}

		this.item = item;
		// Both owned-item references are cleared here, so the overloads must set theirs only after
		// this call returns.
		this.sellableItem =null;
		this.stickerGroup =null;

		objGems.SetActive (false);
		objCoins.SetActive (false);
		objMoneyPoints.SetActive (false);

		btnBuy.SetInteractable (false);
		btnUse.gameObject.SetActive (false);

		objUsing.SetActive (false);

		// If the localized text's placeholders don't fit string.Format, the texts are shown raw
		// with default SetText options.
		try {
			txtTitle.SetText (string.Format (item.localised_title, item.credits), false, true);
			txtDescription.SetText (string.Format (item.localised_description, item.credits), false, true);
		} catch (Exception) {
			txtTitle.SetText (item.localised_title);
			txtDescription.SetText (item.localised_description);
		}

		// A real-money price takes precedence over a gem price; the currency label is MMK only
		// when the network country code is mm and USD otherwise, giving e.g. 1000 MMK or 2 USD.
		if (item.localised_price > 0) {
			objMoneyPoints.SetActive (true);

			string currency = "MMK";
			switch (PR_NativeWrapper.NetworkCountryISO) {
			case "mm":
				{
					currency = "MMK";
					break;
				}
			default:
				{
					currency = "USD";
					break;
				}
			}

			txtPrice.SetText (string.Format ("{0} {1}", item.localised_price, currency));
		} else if (item.gems > 0) {
			objGems.SetActive (true);

			txtPrice.SetText (item.gems.ToString (), false, true);
		}

		btnBuy.SetInteractable (true);

		imgIcon.AssignDefault (defaultSprite);
		imgIcon.LoadImage (item.image_url,false);
	}

	public void Initialise (PR_SellableItem sellableItem, IAPItem item)
	{
		// Base setup runs first because it nulls both references; the row is then tied to the
		// sellable item and its owned state is drawn.
		Initialise (item);
		this.stickerGroup =null;
		this.sellableItem =sellableItem;
		CheckItem ();
	}

	public void Initialise (PR_StickerGroup stickerGroup, IAPItem item)
	{
		Initialise (item);
		this.sellableItem =null;
		this.stickerGroup =stickerGroup;
		CheckItem ();
	}

	void OnEnable ()
	{
		// Listening only while enabled means disabled or despawned rows don't react when another
		// row is equipped.
		Messenger<bool>.AddListener ("OnCheckItem", OnCheckItem);
	}

	void OnDisable ()
	{
		Messenger<bool>.RemoveListener ("OnCheckItem", OnCheckItem);
	}

	void OnCheckItem (bool val)
	{
		CheckItem ();
	}

	void CheckItem ()
	{
			// Plain IAP rows have nothing to own, so their Buy state from Initialise is left as it
			// is.
			if (sellableItem == null && stickerGroup == null)
					return;

			bool itemExisted = false;
			string myType = string.Empty;

			if (sellableItem != null) {
					itemExisted = GlobalVariables.Player.sellable_item_ids.Contains (sellableItem.my_id);
					myType = sellableItem.type;
			}

			// A sticker group, when set, decides ownership and type; the overloads set only one of
			// the two.
			if (stickerGroup != null) {
					itemExisted = GlobalVariables.Player.sticker_group_ids.Contains (stickerGroup.my_id);
					myType = "sticker";
			}
		
			if (itemExisted)
			{

				objGems.SetActive (false);
				objCoins.SetActive (false);
				objMoneyPoints.SetActive (false);

				btnBuy.SetInteractable (false);
				objUsing.SetActive (false);

				txtPrice.SetText (string.Empty);

					// House and car show Use unless this item is the equipped one, in which case
					// only the in-use marker shows; any other owned type, stickers included, shows
					// the marker.
					switch (myType) {
					case "house":
						{
							if (PR_Profile.HouseSellableItemID == sellableItem.my_id) {
								btnUse.gameObject.SetActive (false);
								objUsing.SetActive (true);
							} else {
								btnUse.gameObject.SetActive (true);
								objUsing.SetActive (false);
							}

							break;
						}
					case "car":
						{
							if (PR_Profile.CarSellableItemID == sellableItem.my_id) {
								btnUse.gameObject.SetActive (false);
								objUsing.SetActive (true);
							} else {
								btnUse.gameObject.SetActive (true);
								objUsing.SetActive (false);
							}

							break;
						}
					default:
						{
								btnUse.gameObject.SetActive (false);
								objUsing.SetActive (true);
								break;
						}
					}
			} else {
				btnBuy.SetInteractable (true);
			}

		
		}

		void onBuy ()
		{
		// The indicator shown here is hidden again by the gem-shortage and real-money branches
		// below and by callbackAddCredits.
		BusyIndicatorBox.instance.ShowWithoutBackground ();

		PR_Resource.CheckInternetConnection (callbackInternetConnection);
		}

		void onUse ()
		{
		// Equipping writes the item id and its icon_url_300 URL into the local profile, publishes
		// the URL as a Photon player property, and stores URL, id and bonuses through PR_Player.
		switch (sellableItem.type) {
		case "house":
			{
				PR_Profile.HouseSellableItemID = sellableItem.my_id;
				PR_Profile.HouseURL = PR_Utility.ParseString (sellableItem.images, "icon_url_300");

				PhotonUtility.SetPlayerProperties (PhotonNetwork.player, PhotonEnums.Player.HouseURL, PR_Profile.HouseURL);

				PR_Player.UpdateKeyValueField("house_url",PR_Profile.HouseURL);
				PR_Player.UpdateKeyValueField("cur_house_id",sellableItem.my_id);
				PR_Player.UpdateKeyValueField("cur_house_bonus_credits",sellableItem.bonus_credits);
				PR_Player.UpdateKeyValueField("cur_house_bonus_gems",sellableItem.bonus_gems);

				break;
			}
		case "car":
			{
				PR_Profile.CarSellableItemID = sellableItem.my_id;
				PR_Profile.CarURL = PR_Utility.ParseString (sellableItem.images, "icon_url_300");

				PhotonUtility.SetPlayerProperties (PhotonNetwork.player, PhotonEnums.Player.CarURL, PR_Profile.CarURL);

				PR_Player.UpdateKeyValueField("car_url",PR_Profile.CarURL);
				PR_Player.UpdateKeyValueField("cur_car_id",sellableItem.my_id);
				PR_Player.UpdateKeyValueField("cur_car_bonus_credits",sellableItem.bonus_credits);
				PR_Player.UpdateKeyValueField("cur_car_bonus_gems",sellableItem.bonus_gems);
				break;
			}
		}

		// The broadcast reaches every enabled row, so the previously equipped one drops its in-use
		// marker.
		Messenger<bool>.Invoke ("OnCheckItem", true);
		CheckItem ();
		}

		protected virtual int callbackInternetConnection(WWW www)
		{
			if (!string.IsNullOrEmpty (www.error)) {
				UI_MessageBox.instance.Show(gameObject,"ID_Warning","ID_NoInternetConnection",MessageBoxType.OK,1);
				return 0;
			}

			// The item is stored globally and an attempted-sale record is sent before any payment
			// path is chosen.
			GlobalVariables.iapItem =item;

			PR_Sale.AddAttemptedSaleRecord (GlobalVariables.iapItem.toJSON (),PR_Config.instance.appSKU,item.sku);

			if (item != null) 
		{
			// Only iap_type exactly "gem" takes the real-money path; every other type, "gems"
			// included, is priced in gems.
			if (item.iap_type != "gem") {

				// Example: with 30 gems and a 25-gem price, a coin pack deducts 25 gems on the
				// server and callbackAddCredits then grants its credits; sellable items and
				// sticker groups are bought by id instead. Code 2 on the shortage box makes
				// onMessageBoxOKClicked open the store.
				if (PR_Player.Player.gems >= item.gems) {
									
					if (item.iap_type == "coin") {
				
						PR_PlayerBase.AddGems (-item.gems,"coins_bought",item.sku, callbackAddCredits);

					} else if(sellableItem != null) {
						PR_SellableItem.BuyItem (sellableItem.my_id, callbackAddCredits);
					}
					else if(stickerGroup !=null)
					{
						PR_StickerGroup.BuyItem(stickerGroup.my_id, callbackAddCredits);
					}
					
				} else {
					BusyIndicatorBox.instance.Hide ();
					
					string warning = Localisation.instance.GetText ("ID_Warning");
					string message = string.Format (Localisation.instance.GetText ("ID_GemsNeeded"), item.gems); 
					
					UI_MessageBox.instance.Show (gameObject, warning, message, MessageBoxType.OK_CANCEL, 2, false);
				}
			
				} else {

				#region new payment process
				BusyIndicatorBox.instance.Hide ();

				// A Myanmar network or available CODA routes through the payment-provider box,
				// with the shop hidden and ShopMenu recorded as the last menu; the price is
				// truncated to int, e.g. 1999.5 becomes 1999.
				if (PR_NativeWrapper.NetworkCountryISO == "mm" || ConfigurationsManager.instance.IsCODAAvailable()) {

					Box_Shop.instance.Hide ();
					GlobalVariables.lastMenu = MenuType.ShopMenu;

					Box_PaymentProviders.instance.Show ("UID001", PR_Config.instance.ChatPublicID,item.sku, (int)item.localised_price,PR_Config.instance.GetCallbackURL(item.sku, "my_play",item.type, (int)item.localised_price));
				} else {
					// Any IAP initialization failure reason other than AppNotKnown is shown as
					// text and stops here; with AppNotKnown the store purchase is started.
					if (PR_IAPManager.initializationFailureReason != InitializationFailureReason.AppNotKnown) {
						UI_MessageBox.instance.Show (gameObject, "Warning!", PR_IAPManager.initializationFailureReason.ToString (), MessageBoxType.OK, -1, false);
					} else {
													
						GlobalVariables.iapItem =item;

						PR_IAPManager.instance.PurchaseIAP (item, 2);
					}
				}
				#endregion
			}
	}
	
		return 0;
		}

		protected virtual int callbackAddCredits (WWW www)
		{
				BusyIndicatorBox.instance.Hide ();

				int returnCode = -1;

				// LoadData parses the response body and reports a code read as an HTTP status;
				// anything but 200 shows the error box.
				Hashtable returnData = PR_Resource.LoadData (www.text,out returnCode);

				var statusCode = (HttpStatusCode)returnCode;

				if (statusCode != HttpStatusCode.OK)
				{
					UI_MessageBox.instance.Show (gameObject, "Error!", "Error while connecting to the server. Please talk to customer service if you've already paid for the item!", MessageBoxType.OK, -1, false);
				}else
				{
				
					// Coin packs get their credits only after the server confirms the gem
					// deduction; CheckItem then redraws owned state for sellable and sticker rows.
					if(item!=null && item.iap_type=="coin")
						PR_PlayerBase.AddCredits(item.credits,"coins_bought",item.sku);

					CheckItem ();

					UI_MessageBox.instance.Show (gameObject, "ID_Congratulations", "ID_TransactionSuccessful", MessageBoxType.OK, 0);
				}
			
				return 0;
		}
	
		void onMessageBoxOKClicked (int returnedCode)
		{
				if (returnedCode == 2)
						Box_BottomBar.instance.GoToStore (ShopItemType.None);
		}
}
