/*
 * Opens a full-screen UniWebView on a phone verification page, with the number in the query
 * string. After each page load it reads the page text, and once verification shows as complete it
 * sends the number to the server, then reports the result through a toast and PR_Events. The
 * component is found through a cached scene lookup. The single web view object is destroyed on
 * completion, on key code 4, or when the view asks to close.
 */
using UnityEngine;
using System;

namespace AldaRex
{
	public class FBAccountKit : MonoBehaviour
	{
		/// <summary>
		/// Searches the scene only while the cache is null, so with no instance present it logs,
		/// returns null, and searches again on the next access.
		/// </summary>
		public static FBAccountKit instance
		{
  	    	get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof (FBAccountKit)) as FBAccountKit;
					if (s_Instance == null)
					{
						Debug.Log("Could not locate an FBAccountKit object. \n You have to have exactly one FBAccountKit in the scene.");
					}
				}

				return s_Instance;
			}
		}
		
		private static FBAccountKit s_Instance = null;
		
		/// <summary>
		/// Drops the cached reference so a later access searches the scene again.
		/// </summary>
		void OnApplicationQuit() {
			s_Instance = null;
		}

		private GameObject listener;
		private GameObject objWebView;

		public void StartVerification (GameObject listener, string ph_no)
		{
			this.listener = listener;

			UniWebView.SetAllowJavaScriptOpenWindow (true);
			UniWebView.SetJavaScriptEnabled (true);

			UniWebViewLogger.Instance.LogLevel = UniWebViewLogger.Level.Verbose;
			objWebView = new GameObject ("UniWebView");
			UniWebView webView = objWebView.AddComponent<UniWebView> ();

			string url = "https://aldarex.com/account_kit?ph_no=" + ph_no;

			webView.Frame = new Rect (0, 0, GlobalVariables.ScreenWidth, GlobalVariables.ScreenHeight);
			webView.Load (url);
			webView.Show ();

			// Every finished load reads the whole body, lowercased. The number is saved and the
			// view destroyed only when both phrases appear, so pages in other languages or
			// wordings never complete.
			webView.OnPageFinished += (view, last_statusCode, last_url) => {
				webView.EvaluateJavaScript ("document.body.innerHTML", (payload) => {
					string completedStep = payload.data.ToLower ();

					if (completedStep.Contains ("verify your phone number") && completedStep.Contains ("verified")) {
						UpdateUserPhone();
						Destroy (objWebView);
					}
				});
			};

			webView.OnMessageReceived += (view, message) => {
			};
			// Key code 4 slides the view out at the bottom over 0.4 seconds, and onWebviewHided
			// then destroys it.
			webView.OnKeyCodeReceived += (view, keyCode) => {
				if (keyCode == 4) {
					webView.Hide (true, UniWebViewTransitionEdge.Bottom, 0.4F, onWebviewHided);
				}
			};
			webView.OnShouldClose += WebView_OnShouldClose;
		}

		void onWebviewHided()
		{
			Destroy (objWebView);
		}

		/// <summary>
		/// Sends GlobalVariables.verifyingPhoneNum, not the number given to StartVerification. The
		/// busy box stays up until callbackUpdatePhone hides it.
		/// </summary>
		void UpdateUserPhone()
		{
			BusyIndicatorBox.instance.Show();
			PR_User.UpdatePhoneNumber (GlobalVariables.verifyingPhoneNum, callbackUpdatePhone);
			Destroy (objWebView);
		}

		bool WebView_OnShouldClose(UniWebView webView) {
			Debug.Log ("Refreshing player data!");
			Destroy (objWebView);

			return true;
		}

		/// <summary>
		/// Hides the busy box on every reply. Only a reply with no transport error whose parsed
		/// status is 200 shows the toast and fires the verified event that Menu_AccountKit listens
		/// for. The return value is always 0.
		/// </summary>
		int callbackUpdatePhone(WWW www)
		{
			BusyIndicatorBox.instance.Hide();

			if (string.IsNullOrEmpty(www.error)) {
				int success = -1;

				PR_Resource.LoadJData (www.text, out success);

				if (success == 200) {
					ToastBox.instance.Show("ID_PhoneVerified", true);
					PR_Events.FirePhoneVerifiedEvent (GlobalVariables.verifyingPhoneNum);
				}
			}

			return 0;
		}
	}
}
