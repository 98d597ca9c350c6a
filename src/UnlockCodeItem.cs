/*
 * Row showing one unlock code with its published and activated flags and its price; Send Gift
 * opens the send-code box for that code.
 */
using UnityEngine;
using AldaRex;

public class UnlockCodeItem : PoolObject
{
	public FontSelector txtCode;
	public FontSelector txtPublished;
	public FontSelector txtPrice;
	public FontSelector txtUsed;

	public UI_Button btnSendGift;

	private PR_UnlockCode unlockCode;

	protected override void Started ()
	{
		btnSendGift.AddEventListener (gameObject, "onSendGift", "onSelectionChanged");
	}

	public void Initialise(PR_UnlockCode unlockCode)
	{
		this.unlockCode = unlockCode;

		txtCode.SetText (unlockCode.unlock_code);
		txtPublished.SetText (unlockCode.published.ToString ());

		// The Ks suffix is fixed, whatever the language.
		txtPrice.SetText (unlockCode.price_mmk.ToString() + " Ks");
		txtUsed.SetText (unlockCode.activated.ToString ());


	}

	void onSendGift ()
	{
		Box_SendCode.instance.Show (unlockCode.unlock_code);
	}
}
