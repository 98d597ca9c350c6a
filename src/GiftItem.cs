/*
 * Gift tile that shows a gift's icon and credit price. On click it walks through claiming the
 * gift: first enough points, then a phone number for the gift's carrier, then confirmation.
 */
using AldaRex;
using UnityEngine.UI;

public class GiftItem : PoolObject
{
	protected override void Started()
	{
		base.Started();
		this.btnItem.AddEventListener(base.gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Initialise(PR_Gift gift)
	{
		this.gift = gift;
		this.imgIcon.sprite = IconManager.instance.Icons[(int)gift.icon_type];
		this.txtPrice.SetText(gift.required_credits.ToString(), false, ELanguage.None, false);
	}

	private void onItemClicked()
	{
		// Both the player's credits and the gift_points value in custom_data must reach
		// required_credits. For example, credits of 500 and gift_points of 300 against a price of
		// 400 show the points-needed box.
		if ((long)GlobalVariables.Player.credits < this.gift.required_credits || PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "gift_points") < this.gift.required_credits)
		{
			Box_GiftPointsNeeded.instance.Show(this.gift);
			return;
		}
		string phoneNumber = string.Empty;
		if (this.gift.type == "ph_bill_ooredoo")
		{
			phoneNumber = GlobalVariables.User.ph_ooredoo;
		}
		else if (this.gift.type == "ph_bill_belverex")
		{
			phoneNumber = GlobalVariables.User.ph_belverex;
		}
		else if (this.gift.type == "ph_bill_mpt")
		{
			phoneNumber = GlobalVariables.User.ph_mpt;
		}
		// A type other than the three phone bill types leaves the number empty and matches no
		// branch below, so the click does nothing.
		if (string.IsNullOrEmpty(phoneNumber))
		{
			if (this.gift.type == "ph_bill_ooredoo")
			{
				Box_PhoneNumVerification.instance.Show(TelecomType.Ooredoo, false);
				return;
			}
			if (this.gift.type == "ph_bill_belverex")
			{
				Box_PhoneNumVerification.instance.Show(TelecomType.Belverex, false);
				return;
			}
			if (this.gift.type == "ph_bill_mpt")
			{
				Box_PhoneNumVerification.instance.Show(TelecomType.MPT, false);
				return;
			}
		}
		else
		{
			Box_ConfirmClaimGifts.instance.Show(this.gift, phoneNumber);
		}
	}

	private PR_Gift gift;

	public Image imgIcon;

	public FontSelector txtPrice;

	public UI_Button btnItem;
}
