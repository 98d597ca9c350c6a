/*
 * Static events that carry plugin results from NorroVanManager to subscribers such as
 * NorroVanObject. Each trigger raises its event only when a handler is attached, so nothing
 * happens with no subscribers.
 */
using UnityEngine;
using System;

namespace NorroVan {
	public class NorroVanEvents : MonoBehaviour {
		public static event Action<NorroVanEventType, string> initialisationEvent;
		public static event Action<NorroVanEventType, int> purchaseEvent;
		public static event Action<NorroVanEventType, string> checkPurchaseAppEvent;
		public static event Action<NorroVanEventType, string> checkPurchaseIapEvent;

		public static void TriggerInitialisationEvent(NorroVanEventType eventType, string strMessage)
		{
			if (initialisationEvent != null) {
				initialisationEvent (eventType, strMessage);
			}
		}

		/// <summary>
		/// The request code arrives as text. A value that isn't an integer is only logged and never
		/// reaches subscribers. This includes the explanatory message NorroVanManager.OnPurchased
		/// sends for a reply without a comma.
		/// </summary>
		public static void TriggerPurchaseEvent(NorroVanEventType eventType, string strRequestCode)
		{
			int requestCode = 0;

			if (int.TryParse (strRequestCode, out requestCode)) {
				if (purchaseEvent != null) {
					purchaseEvent (eventType, requestCode);
				}
			} else {
				Debug.Log ("Something with request code in TriggerPurchaseEvent.");
			}
		}

		public static void TriggerCheckPurchaseAppEvent(NorroVanEventType eventType, string strMessage)
		{
			if (checkPurchaseAppEvent != null) {
				checkPurchaseAppEvent (eventType, strMessage);
			}
		}

		public static void TriggerCheckPurchaseIapEvent(NorroVanEventType eventType, string iapItemID)
		{
			if (checkPurchaseIapEvent != null) {
				checkPurchaseIapEvent (eventType, iapItemID);
			}
		}
	}
}
