/*
 * Presents a promotion offer and starts its purchase. Show fills in the title, end date, price and
 * banner, using the Ks price and the mm banner when the network country ISO is "mm", and the USD
 * price and default banner otherwise. onBuy first checks connectivity. The callback then stores
 * the promotion globally, clearing iapItem, records an attempted sale, and starts the purchase
 * only when the IAP manager's failure reason equals AppNotKnown; otherwise it shows that reason.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_PromotionPackage : HUDBox 
{
	#region 	Singleton: Box_PromotionPackage
	
	private static Box_PromotionPackage 		s_Instance = null;
	
	public static Box_PromotionPackage instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_PromotionPackage)) as Box_PromotionPackage;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit() 
	{
		s_Instance = null;
	}
	
	#endregion //class-variables

	public UI_Image imgIcon;
	public Sprite	defaultAvater;
	public UI_Button	btnBuy;

	public FontSelector txtTitle;
	public FontSelector txtStatus;
	public Text				txtPrice;

	PR_Promotion		promotion;

	protected override void Started ()
	{
		base.Started ();		
		
		btnBuy.AddEventListener(gameObject, "onBuy", "onSelectionChanged");
	}

	public void Show(PR_Promotion promotion)
	{
		base.Show ();

		this.promotion	= promotion;

		txtTitle.SetText (promotion.title);
		txtStatus.SetText ("Until : " + promotion.end_date);
		if(PR_NativeWrapper.NetworkCountryISO == "mm")
		{
			txtPrice.text = promotion.price_mm + " Ks";
		}
		else
		{
			txtPrice.text = promotion.price_en + " USD";
		}
		// The default sprite is assigned before the banner is requested, so it is what shows if
		// the load gives nothing.
		imgIcon.AssignDefault (defaultAvater);
		if(PR_NativeWrapper.NetworkCountryISO == "mm")
		{
			imgIcon.LoadImage( this.promotion.images_mm.ParseString("banner_mm_url"));
		}
		else
		{
			imgIcon.LoadImage( this.promotion.images.ParseString("banner_url"));
		}
	}

	void onBuy()
	{
		BusyIndicatorBox.instance.Show();
		PR_Resource.CheckInternetConnection(callbackInternetConnection);
	}

	protected virtual int callbackInternetConnection(WWW www)
	{		
		BusyIndicatorBox.instance.Hide ();
		// Any non-null error stops the purchase with a no-internet warning, before any global
		// state is changed.
		if(www.error != null)
		{
			UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NoInternetConnection", MessageBoxType.OK, 1, true);
			return 0;
		}
		GlobalVariables.iapItem	= null;
		GlobalVariables.promotion	= promotion;

		PR_Sale.AddAttemptedSaleRecord(promotion.toJSON(), PR_Config.instance.appSKU, promotion.title);

		if(PR_IAPManager.initializationFailureReason != UnityEngine.Purchasing.InitializationFailureReason.AppNotKnown)
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", PR_IAPManager.initializationFailureReason.ToString (), MessageBoxType.OK, -1, false);
		}
		else
		{
			PR_IAPManager.instance.PurchaseIAP(promotion, 2);
		}

		return 0;
	}
}
