/*
 * Turns plugin text replies into typed events on NorroVanEvents. Only the exact status
 * "SUCCESSFUL" counts as success. Item and purchase replies arrive as comma-separated status and
 * value.
 */
using UnityEngine;
using NorroVan;

namespace NorroVan {
	public class NorroVanManager : MonoBehaviour {
		public static string appKey = string.Empty;
		public static string appID = string.Empty;

		void OnDRMInitialised(string strMessage)
		{
			// Comparison is exact and case-sensitive, so "successful" raises Failed.
			if (strMessage == "SUCCESSFUL") {
				NorroVanEvents.TriggerInitialisationEvent (NorroVanEventType.Successful, strMessage);
			} else {
				NorroVanEvents.TriggerInitialisationEvent (NorroVanEventType.Failed, strMessage);
			}
		}

		void OnCheckAppPurchased(string strMessage)
		{
			if (strMessage == "SUCCESSFUL") {
				NorroVanEvents.TriggerCheckPurchaseAppEvent (NorroVanEventType.Successful, strMessage);
			} else {
				NorroVanEvents.TriggerCheckPurchaseAppEvent (NorroVanEventType.Failed, strMessage);
			}
		}

		/// <summary>
		/// "SUCCESSFUL,item01" raises Successful with "item01". A reply without a comma raises
		/// Failed with an explanatory message. Text after a second comma is dropped.
		/// </summary>
		void OnCheckIapPurchased(string strMessage)
		{
			string[] ret = strMessage.Split(new char[] { ',' });

			if (ret.Length < 2) {
				NorroVanEvents.TriggerCheckPurchaseIapEvent (NorroVanEventType.Failed, ("Failed to purchase the IAP item for unknown reason : " + strMessage));
				return;
			}

			if (ret [0] == "SUCCESSFUL") {
				NorroVanEvents.TriggerCheckPurchaseIapEvent (NorroVanEventType.Successful, ret[1]);
			} else {
				NorroVanEvents.TriggerCheckPurchaseIapEvent (NorroVanEventType.Failed, ret[1]);
			}
		}

		/// <summary>
		/// Only "SUCCESSFUL" and "FAILED" raise anything; other statuses are ignored. The second
		/// piece is the request code text that TriggerPurchaseEvent parses.
		/// </summary>
		void OnPurchased(string strMessage)
		{
			Debug.Log ("Purchased message received : " + strMessage);

			string[] ret = strMessage.Split(new char[] { ',' });

			if (ret.Length < 2) {
				NorroVanEvents.TriggerPurchaseEvent (NorroVanEventType.Failed, ("Failed to purchase the IAP item for unknown reason : " + strMessage));
				return;
			}

			switch (ret[0]) {
				case "SUCCESSFUL":
				NorroVanEvents.TriggerPurchaseEvent (NorroVanEventType.Successful, ret[1]);
				break;

				case "FAILED":
				NorroVanEvents.TriggerPurchaseEvent (NorroVanEventType.Failed, ret[1]);
				break;
			}
		}
	}
}
