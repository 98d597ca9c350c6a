/*
 * Lists the phone-operator payment options for buying a game code. Each Show flags the purchase in
 * PR_Config, fetches the "telecom-payments" setting, and rebuilds one provider item for each entry
 * that matches the configured operator. Items are tracked in providerList, so the next successful
 * response destroys them before adding new ones.
 */
using System.Collections;
using UnityEngine;
using AldaRex;

public class Box_BuyCodes : HUDBox
{
	static Box_BuyCodes s_Instance = null;
	public static Box_BuyCodes instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_BuyCodes)) as Box_BuyCodes;
				if (s_Instance == null) {
					Debug.Log("Could not locate an Box_BuyCodes object. \n You have to have exactly one Box_BuyCodes in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit() {
		s_Instance = null;
	}

	public GameObject providerItem;
	public Transform parentItems;
	ArrayList providerList;

	protected override void Started()
	{
		base.Started ();
		// The callback iterates this list, so it has to exist before a response arrives.
		providerList = new ArrayList ();
	}

	public override void Show()
	{
		base.Show ();
		PR_Config.bBuyingGameCode = true;
		BusyIndicatorBox.instance.Show ();
		PR_Setting.GetSettings ("telecom-payments", callbackTelecomPayments);
	}

    int callbackTelecomPayments(WWW www)
	{
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int _code = -1;
			Hashtable dic = PR_Resource.LoadData (www.text, out _code);

			// Any code other than 200 shows the raw response text in an error box and leaves the
			// current items in place.
			if (_code == 200) {
				foreach (GameObject _oldObj in providerList) {
					Destroy (_oldObj);
				}
				providerList.Clear ();
				ArrayList arList = PR_Utility.ParseArrayList (dic, "data");
				foreach (Hashtable _ht in arList) {
					PR_Telecom _telecom = new PR_Telecom (_ht.toJson ().toJObject ());
					bool addItem = false;
					switch (_telecom.type) {
						case "ooredoo":
							// An operator type of None shows every known provider; otherwise only
							// the matching type is shown. For example, a configured operator with
							// entries for two types yields one item. An unknown type string never
							// adds an item.
							if (PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.Ooredoo) {
								addItem = true;
							}
							break;
						case "belverex":
							if (PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.Belverex) {
								addItem = true;
							}
							break;
						case "mpt":
							if (PR_Config.OperatorType == PhoneOperatorType.None || PR_Config.OperatorType == PhoneOperatorType.MPT) {
								addItem = true;
							}
							break;
					}

					if (addItem) {
						GameObject gameObj = Instantiate (providerItem, Vector3.zero, Quaternion.identity) as GameObject;
						gameObj.GetComponent<ProviderItem> ().Initialise (_telecom);
						// Parenting with worldPositionStays false and resetting the scale keep the
						// item laid out in the parent's local space.
						gameObj.transform.SetParent (parentItems, false);
						gameObj.transform.localScale = new Vector3 (1, 1, 1);
						providerList.Add (gameObj);
					}
				}
			} else {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show (gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
		}
		return 0;
	}
}
