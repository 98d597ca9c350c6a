using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;

namespace AldaRex
{
	/// <summary>
	/// Store purchases through Unity IAP, the carrier payments (phone bill, Belverex direct
	/// charging, CODA) and the granting of the bought goods once a payment is confirmed. The goods
	/// are those of GlobalVariables.iapItem, or of GlobalVariables.promotion when no item is set.
	/// </summary>
	public class PR_IAPManager : MonoBehaviour, IStoreListener
	{
		private static PR_IAPManager s_Instance = null;

		/// <summary>
		/// Lazily finds the manager (or its PR_IAPManagerExtended subclass) in the scene; logs and
		/// returns null when there is none.
		/// </summary>
		public static PR_IAPManager instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(PR_IAPManager)) as PR_IAPManager;
					if (s_Instance == null)
						Debug.Log("Could not locate an PR_IAPManager object. \n You have to have exactly one PR_IAPManager in the scene.");
				}
				return s_Instance;
			}
		}

		void OnApplicationQuit()
		{
			s_Instance = null;
		}

		/// <summary>
		/// Why Unity IAP did not start. AppNotKnown is also the starting value: the callers only
		/// buy while it holds, so any other failure is shown to the player instead.
		/// </summary>
		public static InitializationFailureReason initializationFailureReason = InitializationFailureReason.AppNotKnown;

		/// <summary>
		/// Set once Unity IAP has started; without it no store purchase can be made.
		/// </summary>
		private static IStoreController storeController;

		/// <summary>
		/// The store product whose purchase is under way; only that product's payment grants goods.
		/// </summary>
		private string pendingProductID = string.Empty;

		// CODA settings; the key is a placeholder, as in SplashMenu.
		private static string codaAPIKey = "YOUR_CODA_API_KEY";
		private static string codaEnvironment = "Production";
		private static Dictionary<string, object[]> codaTable = new Dictionary<string, object[]>();

		//--------------------------------------------------------------//
		#region UNITY IAP

		/// <summary>
		/// Starts Unity IAP with the gem items of the "iap" configuration and the cached promotion
		/// packages, each under its store id for this platform. Does nothing once started.
		/// </summary>
		public void InitialiseIAP()
		{
			if (storeController != null)
				return;

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (JObject data in MyConfigurationsManager.instance.GetIAPList(ShopItemType.Gems))
			{
				AddProduct(builder, StoreID(new IAPItem(data)));
			}
			if (PR_PackageManager.instance != null)
			{
				foreach (PR_Promotion promotion in PR_PackageManager.instance.cachedPackagesList)
				{
					AddProduct(builder, StoreID(promotion));
				}
			}
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// requestCode is the caller's code for the purchase; Unity IAP tells purchases apart by
		/// product id, so it is only logged.
		/// </summary>
		public void PurchaseIAP(IAPItem item, int requestCode)
		{
			GlobalVariables.iapItem = item;
			BuyProductID(StoreID(item), requestCode);
		}

		public void PurchaseIAP(PR_Promotion promotion, int requestCode)
		{
			GlobalVariables.iapItem = null;
			GlobalVariables.promotion = promotion;
			BuyProductID(StoreID(promotion), requestCode);
		}

		protected void BuyProductID(string productID, int requestCode)
		{
			if (!PR_Config.bReleaseVersion)
				Debug.Log("Purchasing " + productID + " (request " + requestCode + ")");

			InitialiseIAP();
			if (storeController == null)
			{
				// The store could not start, so nothing is bought.
				BusyIndicatorBox.instance.Hide();
				UI_MessageBox.instance.Show(null, "Warning!", initializationFailureReason.ToString(), MessageBoxType.OK, -1, false);
				return;
			}

			pendingProductID = productID;
			storeController.InitiatePurchase(productID);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			initializationFailureReason = InitializationFailureReason.AppNotKnown;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			initializationFailureReason = error;
			if (!PR_Config.bReleaseVersion)
				Debug.Log("IAP initialisation failed : " + error);
		}

		/// <summary>
		/// A paid purchase of the pending product grants its goods; the store source is named as
		/// in the telecom payment types ("appstore", "playstore").
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			if (pendingProductID != string.Empty && e.purchasedProduct.definition.id == pendingProductID)
			{
				pendingProductID = string.Empty;
				MakeIAPPaymentSucceed(PR_Config.Platform == "ios" ? "appstore" : "playstore", "iap");
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			pendingProductID = string.Empty;
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(null, "Warning!", reason.ToString(), MessageBoxType.OK, -1, false);
		}

		private static void AddProduct(ConfigurationBuilder builder, string productID)
		{
			if (!string.IsNullOrEmpty(productID))
				builder.AddProduct(productID, ProductType.Consumable);
		}

		private static string StoreID(IAPItem item)
		{
			return PR_Config.Platform == "ios" ? item.appstore_id : item.playstore_id;
		}

		private static string StoreID(PR_Promotion promotion)
		{
			return PR_Utility.ParseString(promotion.store_ids, PR_Config.Platform == "ios" ? "appstore_id" : "playstore_id", false);
		}
		#endregion

		//--------------------------------------------------------------//
		#region GRANTING

		/// <summary>
		/// Called once a payment is confirmed (by the store, CODA, MyPlay, EasyPoints or a top-up
		/// card): records the sale and adds the goods. actual_amount, when given, is the amount the
		/// payment covered and is added instead of the item's own amount. The item is cleared so
		/// one payment grants once.
		/// </summary>
		public virtual void MakeIAPPaymentSucceed(string source, string source_type, int actual_amount = -1)
		{
			IAPItem item = GlobalVariables.iapItem;
			PR_Promotion promotion = GlobalVariables.promotion;
			GlobalVariables.iapItem = null;
			GlobalVariables.promotion = null;

			if (item != null)
			{
				PR_Sale.AddSaleRecord(item.toJSON(), source, source_type);

				long amount = actual_amount >= 0 ? actual_amount : item.credits;
				BusyIndicatorBox.instance.Show();
				// For money-bought items the amount is held in credits, in gems for gem items
				// (ShopItem doubles it there for the first-time promotion).
				if (item.iap_type == "gem" || item.iap_type == "gems")
					PR_Player.AddGems(amount, "gems_bought", item.sku, callbackGoodsAdded);
				else
					PR_Player.AddCredits(amount, "coins_bought", item.sku, callbackGoodsAdded);
			}
			else if (promotion != null)
			{
				PR_Sale.AddSaleRecord(promotion.toJSON(), source, source_type);

				BusyIndicatorBox.instance.Show();
				if (promotion.credits > 0)
					PR_Player.AddCredits(promotion.credits, "package_bought", promotion.slug);
				if (promotion.tickets > 0)
					PR_Player.AddTickets(promotion.tickets, "package_bought", promotion.slug);
				if (promotion.dealer_tickets > 0)
					PR_Player.AddDealerTickets(promotion.dealer_tickets, "package_bought", promotion.slug);
				if (promotion.vip_days > 0)
					PR_Player.ExtendSubscriptionDays(promotion.vip_days, "package_bought", promotion.slug);
				PR_Player.AddGems(promotion.gems, "package_bought", promotion.slug, callbackGoodsAdded);
			}
			else
			{
				Debug.Log("Payment from " + source + " succeeded with no item to grant");
			}
		}

		private int callbackGoodsAdded(WWW www)
		{
			BusyIndicatorBox.instance.Hide();

			if (string.IsNullOrEmpty(www.error))
			{
				int code = -1;
				PR_Resource.LoadJData(www.text, out code);
				if (code == 200)
				{
					UI_MessageBox.instance.Show(null, "ID_Congratulations", "ID_TransactionSuccessful", MessageBoxType.OK, -1, true);
					return 0;
				}
			}
			UI_MessageBox.instance.Show(null, "Error!", "Error while connecting to the server. Please talk to customer service if you've already paid for the item!", MessageBoxType.OK, -1, false);
			return 0;
		}
		#endregion

		//--------------------------------------------------------------//
		#region CARRIER BILLING

		public static void UseMPTPhoneBill(string ph_no, int amount)
		{
			StartPhoneBill("mpt", ph_no, amount);
		}

		public static void UseOoredooPhoneBill(string ph_no, int amount)
		{
			StartPhoneBill("ooredoo", ph_no, amount);
		}

		public static void UseMyTelPhoneBill(string ph_no, int amount)
		{
			StartPhoneBill("mytel", ph_no, amount);
		}

		public static void UseBelverexPhoneBill(string ph_no, int amount)
		{
			StartPhoneBill("belverex", ph_no, amount);
		}

		/// <summary>
		/// The server charges the phone bill by SMS and adds the goods sent here once the carrier
		/// confirms; meanwhile Box_WaitingSMS waits and then reports the gems gained.
		/// </summary>
		private static void StartPhoneBill(string telecom, string ph_no, int amount)
		{
			int gems = 0;
			int credits = 0;
			int money_points = 0;
			int tickets = 0;
			IAPItem item = GlobalVariables.iapItem;
			PR_Promotion promotion = GlobalVariables.promotion;
			if (item != null)
			{
				if (item.iap_type == "gem" || item.iap_type == "gems")
					gems = item.credits;
				else
					credits = item.credits;
				money_points = item.money_points;
				tickets = item.tickets;
			}
			else if (promotion != null)
			{
				gems = promotion.gems;
				credits = promotion.credits;
				tickets = promotion.tickets;
			}

			BusyIndicatorBox.instance.Show();
			PR_PhoneBillPayment.StartPayment(amount, telecom, ph_no, gems, credits, money_points, tickets, callbackPhoneBill);
		}

		private static int callbackPhoneBill(WWW www)
		{
			BusyIndicatorBox.instance.Hide();

			if (string.IsNullOrEmpty(www.error))
			{
				int code = -1;
				PR_Resource.LoadJData(www.text, out code);
				if (code == 200)
				{
					Box_PaymentProviders.instance.Hide();
					Box_WaitingSMS.instance.Show();
				}
				else
				{
					UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
				}
			}
			else
			{
				UI_MessageBox.instance.Show(null, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
			}
			return 0;
		}

		/// <summary>
		/// Charges the Belverex number directly for the current item; the goods are added when the
		/// server confirms the charge.
		/// </summary>
		public static void UseBelverexDirectCharging(string ph_no)
		{
			BusyIndicatorBox.instance.Show();
			PR_Payment.MakeBelverexDirectBillingPayment(GlobalVariables.iapItem.belverex_product_code, ph_no, GlobalVariables.paymentAmount.ToString(), callbackDirectCharging);
		}

		private static int callbackDirectCharging(WWW www)
		{
			BusyIndicatorBox.instance.Hide();

			if (string.IsNullOrEmpty(www.error))
			{
				int code = -1;
				PR_Resource.LoadJData(www.text, out code);
				if (code == 200)
				{
					instance.MakeIAPPaymentSucceed("belverex", "direct_charging");
				}
				else
				{
					UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
				}
			}
			else
			{
				UI_MessageBox.instance.Show(null, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
			}
			return 0;
		}
		#endregion

		//--------------------------------------------------------------//
		#region CODA

		/// <summary>
		/// The CODA country and currency settings by network country ISO: country name, currency,
		/// ISO 3166 country number and ISO 4217 currency number.
		/// </summary>
		public static void AssignCODATable()
		{
			codaTable.Clear();
			codaTable.Add("mm", new object[] { "Myanmar", "mmk", (short)104, (short)104 });
			codaTable.Add("th", new object[] { "Thailand", "thb", (short)764, (short)764 });
			codaTable.Add("my", new object[] { "Malaysia", "myr", (short)458, (short)458 });
		}

		/// <summary>
		/// Starts the native CODA payment with the settings of the given network country; a
		/// country missing from the table is only logged.
		/// </summary>
		public static void InitialiseCODAPayment(string countryISO)
		{
			object[] settings;
			if (!codaTable.TryGetValue(countryISO, out settings))
			{
				Debug.Log("CODA payment is not available for : " + countryISO);
				return;
			}
			PR_NativeWrapper.InitialiseCODAPayment(codaAPIKey, codaEnvironment, (string)settings[0], (string)settings[1], (short)settings[2], (short)settings[3]);
		}

		/// <summary>
		/// Opens the CODA payment for the item at the price chosen in Box_PaymentProviders; the
		/// result comes back to AldaRexManager.CODATransactionSucceed.
		/// </summary>
		public void UseCODAPayment(IAPItem item)
		{
			GlobalVariables.iapItem = item;
			PR_NativeWrapper.PayWithCODA(PR_Config.GenerateUniqueID(16), item.sku, item.localised_title, GlobalVariables.paymentAmount);
		}
		#endregion
	}
}
