using UnityEngine;
using System;
using System.Text;

namespace AldaRex
{
	/// <summary>
	/// App configuration, set in the inspector of the one PR_Config in the scene. Host is the base
	/// URL of every game server request: the remote host, or localHost when bLocalHost is on (the
	/// local server then also takes its app id and key from serverConfigLocal).
	/// </summary>
	public class PR_Config : MonoBehaviour
	{
		#region Singleton
		static PR_Config s_Instance = null;

		public static PR_Config instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(PR_Config)) as PR_Config;
					if (s_Instance == null)
						Debug.Log("Could not locate an PR_Config object. \n You have to have exactly one PR_Config in the scene.");
				}

				return s_Instance;
			}
		}

		void OnApplicationQuit()
		{
			s_Instance = null;
		}
		#endregion

		#region Static settings
		/// <summary>
		/// Off in this build, so the game's debug logs are printed.
		/// </summary>
		public static bool bReleaseVersion = false;

		/// <summary>
		/// Set while the player buys unlock codes, so the payment boxes offer only the code
		/// providers.
		/// </summary>
		public static bool bBuyingGameCode = false;

		public static string SecretCode = "secret_code";

		/// <summary>
		/// The phone operator the payment lists are limited to; None shows every operator.
		/// </summary>
		public static PhoneOperatorType OperatorType = PhoneOperatorType.None;

		public static string myplayHost = "http://billing.example/";
		public static string myplayHostReddot = "http://billing.example/gcd/reddot/";

		/// <summary>
		/// The platform name sent with every request and used as the key of content_urls.
		/// </summary>
		public static string Platform
		{
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					return "ios";
				return "android";
			}
		}

		public static string DeviceID
		{
			get { return PR_NativeWrapper.DeviceID; }
		}

		/// <summary>
		/// The locale of the chosen server (PR_Profile.Locale, set in the settings), or this
		/// config's locale until one is chosen.
		/// </summary>
		public static string ServerLocale
		{
			get
			{
				if (!string.IsNullOrEmpty(PR_Profile.Locale))
					return PR_Profile.Locale;
				return instance.locale;
			}
		}
		#endregion

		#region Instance settings
		[Header("Server")]
		public bool bLocalHost = false;
		public string remoteHost = "https://api.example";
		public string localHost = "http://127.0.0.1:8090";

		public ServerConfig serverConfig = new ServerConfig();
		public ServerConfig serverConfigLocal = new ServerConfig();
		public CampaignConfig campaignConfig = new CampaignConfig();
		public BelverexConnectPaymentConfig belverexConnectPaymentConfig = new BelverexConnectPaymentConfig();

		[Header("App")]
		public string appSKU = "app_sku";
		public string ChatPublicID = "chat_public_id";
		public string locale = "mm";
		public string curVersion = "1.0";
		public double curBundleVersion = 1;
		public string simulatedDeviceID = "simulated_device_id";
		public int clanCreationFees = 1000;

		[Header("Payments")]
		public bool bTestPayments = false;
		public bool bNorroVan = false;
		public bool bEasypointDemo = false;
		public string PartnerID = string.Empty;
		public string PartnerKey = string.Empty;
		public string ShopID = string.Empty;

		public string Host
		{
			get
			{
				if (bLocalHost)
					return localHost;
				return remoteHost;
			}
		}
		#endregion

		/// <summary>
		/// A random id of the given length from upper-case letters and digits.
		/// </summary>
		public static string GenerateUniqueID(int length)
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			StringBuilder id = new StringBuilder();
			System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
			for (int i = 0; i < length; i++)
			{
				id.Append(chars[random.Next(chars.Length)]);
			}
			return id.ToString();
		}

		public static void Log(string message)
		{
			if (!bReleaseVersion)
				Debug.Log(message);
		}

		/// <summary>
		/// The URL the payment provider calls back on the game server when the item is paid.
		/// </summary>
		public string GetCallbackURL(string sku, string provider, string type, int price)
		{
			return string.Format("{0}/purchases/callback?app_id={1}&app_key={2}&iap_id={3}&source={4}&type={5}&price={6}",
				Host, Uri.EscapeDataString(PR_Resource.AppID), Uri.EscapeDataString(PR_Resource.AppKey),
				Uri.EscapeDataString(sku), Uri.EscapeDataString(provider), Uri.EscapeDataString(type), price);
		}
	}
}
