/*
 * Pooled row that shows a claimed gift's icon, name and gift code, and its amount with a Ks
 * suffix.
 */
using AldaRex;
using UnityEngine.UI;

public class ClaimedGiftItem : PoolObject
{
	public void Initialise(PR_Gift gift)
	{
		this.gift = gift;
		// icon_type is cast to int and used as an index into the icon table, so its value must
		// fall within that table.
		this.imgIcon.sprite = IconManager.instance.Icons[(int)gift.icon_type];
		this.txtName.SetText(gift.name.ToString(), false, ELanguage.None, false);
		this.txtCode.SetText(gift.gift_code.ToString(), false, ELanguage.None, false);
		this.txtPrice.SetText(gift.amount.ToString() + "Ks", false, ELanguage.None, false);
	}

	private PR_Gift gift;

	public Image imgIcon;

	public FontSelector txtName;

	public FontSelector txtPrice;

	public FontSelector txtCode;
}
