/*
 * Base component that attaches four virtual handlers to the NorroVanEvents statics while enabled
 * and detaches them on disable, so each enabled object holds one subscription per event.
 * Subclasses override the handlers and hook in through OnScriptEnable and OnScriptDisable, which
 * run after subscribing and after unsubscribing.
 */
using UnityEngine;

namespace NorroVan {
	public class NorroVanObject : MonoBehaviour {
		void OnEnable()
		{
			NorroVanEvents.initialisationEvent += OnInitialisationEvent;
			NorroVanEvents.purchaseEvent += OnPurchaseEvent;
			NorroVanEvents.checkPurchaseAppEvent += OnCheckPurchaseAppEvent;
			NorroVanEvents.checkPurchaseIapEvent += OnCheckPurchaseIapEvent;

			OnScriptEnable ();
		}
		
		void OnDisable()
		{
			NorroVanEvents.initialisationEvent -= OnInitialisationEvent;
			NorroVanEvents.purchaseEvent -= OnPurchaseEvent;
			NorroVanEvents.checkPurchaseAppEvent -= OnCheckPurchaseAppEvent;
			NorroVanEvents.checkPurchaseIapEvent -= OnCheckPurchaseIapEvent;

			OnScriptDisable ();
		}

		protected virtual void OnScriptEnable() {

		}

		protected virtual void OnScriptDisable() {

		}

		protected virtual void OnInitialisationEvent (NorroVanEventType type, string strMessage) {
			
		}

		protected virtual void OnPurchaseEvent (NorroVanEventType type, int requestCode) {
			
		}

		protected virtual void OnCheckPurchaseAppEvent (NorroVanEventType type, string strMessage) {
			
		}

		protected virtual void OnCheckPurchaseIapEvent (NorroVanEventType type, string iapItemID) {
			
		}
	}
}
