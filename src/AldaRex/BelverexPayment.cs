using UnityEngine;
using System.Collections;
using System;

namespace AldaRex
{
	/// <summary>
	/// Belverex Connect sign-in for carrier billing (OAuth2 code flow through the game server): the
	/// browser goes to the authorise page, Belverex returns to the app through the ConnectCallback
	/// URL scheme with a code (AldaRexManager.ResumedURLScheme), and the code is handed to the
	/// server, which links the Belverex number to the user.
	/// </summary>
	public static class BelverexPayment
	{
		public static void Authenticate()
		{
			BelverexConnectPaymentConfig config = PR_Config.instance.belverexConnectPaymentConfig;
			string url = PR_Config.instance.Host + "/connect/authorize"
				+ "?response_type=code"
				+ "&client_id=" + Uri.EscapeDataString(config.ClientID)
				+ "&redirect_uri=" + Uri.EscapeDataString(config.ConnectCallback)
				+ "&scope=" + Uri.EscapeDataString(config.ConnectScope);

			Application.OpenURL(url);
		}

		public static void RetrieveAccessToken(string code)
		{
			Hashtable data = new Hashtable();
			PR_Resource.AddAppDetails(ref data);
			data.Add("code", code);
			data.Add("redirect_uri", PR_Config.instance.belverexConnectPaymentConfig.AccessTokenCallback);

			PR_Resource.Post("/connect/access_token", data, callbackAccessToken);
		}

		/// <summary>
		/// On 200 the user is reloaded so the linked Belverex number and its verified flag show.
		/// </summary>
		private static int callbackAccessToken(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				int code = -1;
				PR_Resource.LoadJData(www.text, out code);
				if (code == 200)
				{
					PR_User.RefreshUserData();
				}
				else
				{
					UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
				}
			}
			else
			{
				if (!PR_Config.bReleaseVersion)
					Debug.Log(www.error);
			}
			return 0;
		}
	}
}
