/*
 * Shows one gift code as a row: an icon taken from IconManager's Icons by icon_type as an index,
 * plus name, code and amount. The amount gets a Ks suffix.
 */
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class ScratchCardItem : PoolObject
{
	private PR_Gift gift;
	public Image imgIcon;
	public FontSelector txtName;
	public FontSelector txtPrice;
	public FontSelector txtCode;

	public void Initialise(PR_Gift gift) {
		this.gift = gift;
		imgIcon.sprite = IconManager.instance.Icons[(int)gift.icon_type];

		txtName.SetText (gift.name.ToString(), false);
		txtCode.SetText (gift.gift_code.ToString(), false);
		txtPrice.SetText (gift.amount.ToString() + "Ks", false);
	}
}
