/*
 * Row for a sent or received in-game gift. Initialise shows the other party's name, the gift icon
 * and half of the gift's coin or gem value. The claim button both notifies parents with the
 * transaction and sends the claim through PR_IngameGift.
 */
using UnityEngine;

public class MyIngameGiftItem : PoolObject
{
	public UI_Image imgIcon;
	public UI_Image imgSender;
	public FontSelector txtName;
	public FontSelector txtAmount;
	public GameObject objCoin;
	public GameObject objGem;
	public UI_Button btnClaim;

	public AldaRex.PR_IngameGiftTransaction ingameGiftTransaction;

	protected override void Started ()
	{
		base.Started ();
		
		btnClaim.AddEventListener (gameObject, "onClaim");
	}

	public void Initialise (AldaRex.PR_IngameGiftTransaction ingameGiftTransaction, bool bSent)
	{
		this.ingameGiftTransaction = ingameGiftTransaction;

		objCoin.SetActive (false);
		objGem.SetActive (false);

		// When bSent is true the player sent the gift, so the receiver's name is shown; otherwise
		// the sender's name is shown.
		if (bSent)
			txtName.SetText (ingameGiftTransaction.receiver_name, true);
		else
			txtName.SetText (ingameGiftTransaction.sender_name, true);

		imgIcon.LoadImage ( AldaRex.PR_Utility.ParseString (ingameGiftTransaction.ingameGift.images, "icon_url_100"), false, gameObject );

		// Credits take priority: a gift with positive credits shows coins, and any other gift
		// shows gems. Each shows half the gift's value; for example, credits 100 shows 50.
		if (ingameGiftTransaction.ingameGift.credits > 0)
		{
			objCoin.SetActive (true);
			txtAmount.SetText ( (ingameGiftTransaction.ingameGift.credits/2).ToString (), true);
		} else
		{
			objGem.SetActive (true);
			txtAmount.SetText ( (ingameGiftTransaction.ingameGift.gems/2).ToString (), true);
		}
	}

	void onClaim ()
	{
		// This call has no DontRequireReceiver option, so Unity logs an error when no parent
		// handles OnGiftClaimed.
		SendMessageUpwards ("OnGiftClaimed", ingameGiftTransaction);
		AldaRex.PR_IngameGift.ClaimIngameGift (ingameGiftTransaction.ingame_gift_id, ingameGiftTransaction.my_id);
	}
}
