/*
 * List cell for one promotion showing its end date, price and banner. Buying first checks the
 * internet connection. The callback then records GlobalVariables.promotion, logs an attempted sale
 * and starts the purchase through PR_IAPManager, depending on its initialisation state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using AldaRex;

public class PromotionItem : EnhancedScrollerCellViewItem 
{
	public Text				txtPrice;
	
	public UI_Button		btnBuyOffer;
	
	
	PR_Promotion		promotion;
	
	#region Override Methods
	
	protected override void Started () 
	{
		btnBuyOffer.AddEventListener(this.gameObject, "onBuyOffer", "onSelectionChanged");
	}
	
	protected override void AssignData <T>(T data)
	{
		PR_Promotion promotion = data as PR_Promotion;
		FillData (promotion);
	}
	#endregion
	
	void FillData (PR_Promotion promotion)
	{
		this.promotion = promotion;
		
		txtStatus.SetText("Until : " + promotion.end_date, false, ELanguage.None, false);
		
		// Currency is chosen by the network country code: "mm" shows price_mm with " Ks", and any
		// other code shows price_en with " USD".
		if (PR_NativeWrapper.NetworkCountryISO == "mm")
		{
			txtPrice.text = promotion.price_mm + " Ks";
		}
		else
		{
			txtPrice.text = promotion.price_en + " USD";
		}
		
		imgIcon.AssignDefault (defaultAvater);
		imgIcon.LoadImage (PR_Utility.ParseString (promotion.images, "banner_url_300"));
	}
	
	
	#region Callback Methods
		
	void onBuyOffer ()
	{
		BusyIndicatorBox.instance.Show ();
		// The purchase is attempted only after this connection check; callbackInternetConnection
		// continues the flow and hides the busy indicator.
		PR_Resource.CheckInternetConnection (callbackInternetConnection);
	}
	
	virtual protected int callbackInternetConnection (WWW www)
	{
		BusyIndicatorBox.instance.Hide ();
		
		// Any error from the check stops here with a no-connection warning.
		if (www.error != null)
		{
			UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_NoInternetConnection", MessageBoxType.OK, 1, true);
		}
		else
		{
			// Clearing iapItem and setting promotion marks this as a promotion purchase in the
			// shared state; since iapItem is null here, itemJson is empty.
			GlobalVariables.iapItem = null;
			GlobalVariables.promotion = promotion;

			string itemJson = GlobalVariables.iapItem != null ? GlobalVariables.iapItem.toJSON () : string.Empty;
			PR_Sale.AddAttemptedSaleRecord (itemJson, PR_Config.instance.appSKU, promotion.title, null);

			// The purchase goes ahead only when initializationFailureReason equals AppNotKnown;
			// any other value is shown as warning text instead.
			if (PR_IAPManager.initializationFailureReason != InitializationFailureReason.AppNotKnown)
			{
				UI_MessageBox.instance.Show(this.gameObject, "Warning!", PR_IAPManager.initializationFailureReason.ToString(), MessageBoxType.OK, -1, false);
			}
			else
			{
				PR_IAPManager.instance.PurchaseIAP (promotion, 2);
			}
		}
		
		return 0;
	}	
	#endregion
}
