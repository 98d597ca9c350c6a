/*
 * List cell for one referral sale. It shows the buyer's name and image and a commission worked out
 * from the item's credits. It shows whether the reward is claimed, and a coin or gem marker taken
 * from the item's iap_type.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class ReferralSaleItem : EnhancedScrollerCellViewItem 
{
	PR_Sale sale;
	
		public GameObject					objCoin;
	public GameObject					objGem;

	public GameObject objAvailable;
	public GameObject objClaimed;
	
	public FontSelector					txtCommision;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		
	}
	
	protected override void AssignData <T>(T data)
	{
		PR_Sale sale = data as PR_Sale;
		FillData (sale);
	}
	#endregion

	//=============================================================================
	#region Public Methods
	
	void FillData (PR_Sale sale)
	{
		this.sale = sale;
		
		txtTitle.SetText(sale.bought_player.name, false, ELanguage.None, false);
		
		int amount = sale.iap_item.credits;
		// Commission is 5% of credits, cut to a whole number: 250 credits give 12.5, shown as 12;
		// 19 credits give 0.95, shown as 0.
		float money = amount * 0.05f;
		txtCommision.SetText(((int)money).ToString(), false, ELanguage.None, false);
		
		string type = sale.iap_item.iap_type;

		// All four markers are switched off first, so only those this sale selects stay on.
		objCoin.SetActive(false);
		objGem.SetActive(false);

		objAvailable.SetActive(false);
		objClaimed.SetActive(false);

		// Exactly one of the claimed and available markers is shown.
		if (sale.referral_claimed)
		{
			objClaimed.SetActive(true);
		}
		else
		{
			objAvailable.SetActive(true);
		}

		// "coin"/"coins" shows the coin marker and "gem"/"gems" the gem marker; any other type
		// leaves both hidden.
		if (type == "coin" || type == "coins")
		{
			objCoin.SetActive(true);
		}

		if (type == "gem" || type == "gems")
		{
			objGem.SetActive(true);
		}
		
		string fbid = sale.bought_player.fb_id;
		imgIcon.AssignDefault (defaultAvater);
		imgIcon.LoadImage (MyUtility.ProfileIconURL(sale.bought_player));
	}
	#endregion
}
