/*
 * Drives one purchasable item from three buttons. Buying always starts with an ownership check.
 * The plugin answers through inherited event handlers: a successful check activates the game, and
 * a failed one requests the actual purchase. The purchase event then clears the busy box and
 * reports the outcome. isIAP chooses between item-level and whole-app calls throughout.
 */
using UnityEngine;
using NorroVan;

public class IAPItemVelbetix : NorroVanObject {
	public string iapItemName = "Non Consumable 01";
	public string iapItemID = string.Empty;

	public int requestCode = 0;
	public int purchaseIndex = 0;

	public bool isIAP = true;

	public UI_Button btnBuy;
	public UI_Button btnCheck;
	public UI_Button btnDetails;

	// Use this for initialization
	void Start () {
		btnBuy.AddEventListener (gameObject, "onBuy");
		btnCheck.AddEventListener (gameObject, "onCheck");
		btnDetails.AddEventListener (gameObject, "onDetails");
	}

	/// <summary>
	/// The purchase itself is requested later, from OnCheckPurchaseIapEvent. The busy box shown
	/// here is hidden by a successful check or by the purchase event.
	/// </summary>
	void onBuy()
	{
		onCheck ();
		BusyIndicatorBox.instance.Show ();
	}

	void onCheck()
	{
		Debug.Log ("IAP Checking : " + iapItemID);
		
		if (isIAP) {
			NorroVanPlugin.IsIapPurchased (iapItemID); 
		} else {
			NorroVanPlugin.IsAppPurchased (); 
		}
	}

	void onDetails()
	{
		string strMessage = string.Empty;

		if (isIAP) {
			strMessage = NorroVanPlugin.GetPayloadIAP (iapItemID, purchaseIndex);
		} else {
			strMessage = NorroVanPlugin.GetPayload (purchaseIndex);
		}

		TestNorroVan.instance.CreateMessageBox (iapItemID, strMessage);

		Debug.Log (strMessage);
	}

	/// <summary>
	/// Every enabled instance hides the busy box on any purchase event. On success, only the
	/// instance whose requestCode matches activates the game. Every instance shows a failure toast.
	/// </summary>
	protected override void OnPurchaseEvent(NorroVanEventType type, int requestCode)
	{
		Debug.Log (string.Format("Purchase Event : {0} with the item id of {1}", type, iapItemID));

		BusyIndicatorBox.instance.Hide ();

		if (type == NorroVanEventType.Successful) {
			if (this.requestCode == requestCode) {
				Messenger<bool>.Invoke("OnGameActivated", true);

				NorroVanPlugin.ShowToast (iapItemName + " bought successfuly.");
			}
		} else {
			Debug.Log ("Item failed to purchase for some reason : " + iapItemID + " : " + iapItemID);

			NorroVanPlugin.ShowToast (iapItemName + " failed to purchase.");
		}
	}

	/// <summary>
	/// Skipped for IAP items and for null messages. A failed app check here never leads to a
	/// purchase.
	/// </summary>
	protected override void OnCheckPurchaseAppEvent (NorroVanEventType type, string strMessage) {
		if (isIAP) {
			return;
		}

		if (strMessage == null) {
			return;
		}

		Debug.Log (string.Format("Check Purchase App Event : {0} with the message of {1}", type, strMessage));
		
		if (type == NorroVanEventType.Successful) {
			Messenger<bool>.Invoke("OnGameActivated", true);
			NorroVanPlugin.ShowToast (iapItemName + " already bought.");
		}
	}

	/// <summary>
	/// The parameter iapItemID hides the field of the same name, so the log and PurchaseIAP use the
	/// ID carried by the event rather than this item's own. This runs on every enabled instance.
	/// </summary>
	protected override void OnCheckPurchaseIapEvent (NorroVanEventType type, string iapItemID) {
		Debug.Log ("IAP Checking completed : " + iapItemID);

		if (type == NorroVanEventType.Successful) {
			BusyIndicatorBox.instance.Hide();

			Messenger<bool>.Invoke("OnGameActivated", true);
			NorroVanPlugin.ShowToast (iapItemName + " already bought and restored successfully.");
		} else {
			Debug.Log("Game not bought yet. Now trying to buy a new one.");

			if (isIAP) {
				NorroVanPlugin.PurchaseIAP(iapItemID, requestCode);
			} else {
				NorroVanPlugin.PurchaseApp(requestCode);
			}
		}

		Debug.Log (string.Format("Check Purchase IAP Event : {0} with the request code of {1}", type, iapItemID));
	}
}
