using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	/// <summary>
	/// A cross-promotion ad for another game, with the calls that list and cache the ads and count
	/// interstitial views and clicks.
	/// </summary>
	public class PR_Advertisement : BaseEnhancedScrollerData
	{
		// Instance variables
		public string bundle_id = string.Empty;
		public JObject desc_short = new JObject();
		public JObject images = new JObject();
		public JObject store_links = new JObject();

		// Middleware callback
		private Func<WWW, int> callbackMiddleware;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_Advertisement()
		{
		}

		public PR_Advertisement(JObject data)
		{
			this.socialType = SocialType.Advertisement;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			base.SetData(data);

			bundle_id = PR_Utility.ParseString(data, "bundle_id", false);
			desc_short = PR_Utility.ParseHashtable(data, "desc_short");
			images = PR_Utility.ParseHashtable(data, "images");
			store_links = PR_Utility.ParseHashtable(data, "store_links");

			CastData();
		}

		public bool IsInstalled
		{
			get
			{
				return PR_NativeWrapper.IsAppInstalled(bundle_id);
			}
		}

		/// <summary>
		/// The Play Store link, with "M" appended on the "mm" network as Box_InterstitialAds does.
		/// </summary>
		public string GetDownloadLink()
		{
			string link = PR_Utility.ParseString(store_links, "playstore", false);
			if (PR_NativeWrapper.NetworkCountryISO == "mm")
			{
				link = link + "M";
			}
			return link;
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void LoadAdvertisements(Func<WWW, int> callbackFunction = null)
		{
			PR_Advertisement ad = new PR_Advertisement();
			ad.LoadAdvertisementsInternal(callbackFunction);
		}

		/// <summary>
		/// Loads the campaign's ads into PR_AdsManager.cachedAdsList and keeps a copy in
		/// PR_Profile.CachedAds for when the network fails.
		/// </summary>
		public static void CacheAds(string campaign_id, string campaign_key, Func<WWW, int> callbackFunction = null)
		{
			PR_Advertisement ad = new PR_Advertisement();
			ad.GetAdsInternal(campaign_id, campaign_key, callbackFunction);
		}

		public static void IncreaseInterstitialViewCount(string advertisement_id, Func<WWW, int> callbackFunction = null)
		{
			PR_Advertisement ad = new PR_Advertisement();
			ad.IncreaseCountInternal("/advertisement/interstitial_view_count", advertisement_id, callbackFunction);
		}

		public static void IncreaseInterstitialClickCount(string advertisement_id, Func<WWW, int> callbackFunction = null)
		{
			PR_Advertisement ad = new PR_Advertisement();
			ad.IncreaseCountInternal("/advertisement/interstitial_click_count", advertisement_id, callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Methods
		// -----------------------------------------------------
		public void LoadAdvertisementsInternal(Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			if (callbackFunction == null)
				Get("/advertisements", hashtable, callBackDefault);
			else
				Get("/advertisements", hashtable, callbackFunction);
		}

		public void GetAdsInternal(string campaign_id, string campaign_key, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("campaign_id", campaign_id);
			hashtable.Add("campaign_key", campaign_key);

			callbackMiddleware = callbackFunction;
			Get("/advertisements/campaign", hashtable, callbackCacheAds);
		}

		/// <summary>
		/// A null callback is passed on as it is: the offline sync replays counts without one.
		/// </summary>
		public void IncreaseCountInternal(string relativeUrl, string advertisement_id, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("advertisement_id", advertisement_id);

			Post(relativeUrl, hashtable, callbackFunction);
		}

		/// <summary>
		/// A 200 reply replaces the cached ads; a network error falls back to the copy kept in
		/// PR_Profile.CachedAds. The caller's callback runs on every outcome.
		/// </summary>
		private int callbackCacheAds(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				int code = -1;
				JArray ads = LoadJDataArray(www.text, out code);
				if (code == 200)
				{
					PR_Profile.CachedAds = ads.ToString();
					PR_AdsManager.instance.cachedAdsList = ads;
				}
			}
			else if (PR_Profile.CachedAds != string.Empty)
			{
				PR_AdsManager.instance.cachedAdsList = JArray.Parse(PR_Profile.CachedAds);
			}

			if (callbackMiddleware != null)
				callbackMiddleware(www);
			return 0;
		}
	}
}
