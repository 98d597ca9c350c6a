/*
 * Represents one promotion package as scroller data and fetches the package list from the server.
 * SetData fills text, reward counts, prices, image and store tables and dates from a JObject, then
 * calls CastData. GetPromotionPackages and CachePromotionPackages both route through
 * GetPromotionPackagesInternal. It stores the caller's callback in callbackMiddleware and sends
 * Get to "/packages" with callBackPromotions as the handler. That handler caches the returned
 * array in PR_Profile.CachedPromotions on a 200 reply, then hands the response to the stored
 * callback.
 */
namespace AldaRex
{
	using UnityEngine;
	using System.Collections;
	using System;
	using Newtonsoft.Json.Linq;

	public class PR_Promotion : BaseEnhancedScrollerData
	{
		public string title;
		public string slug;
		public string description;
		public string appstore_id;

		public int credits;
		public int gems;
		public int tickets;
		public int dealer_tickets;
		public int vip_days;

		public float price_en;
		public float price_mm;

		public JObject images;
		public JObject images_mm;
		public JObject store_ids;

		public DateTime start_date;
		public DateTime end_date;

		private Func<UnityEngine.WWW, int> callbackMiddleware;


		public PR_Promotion() { }

		/// <summary>
		/// Only this constructor sets socialType to Promotion; the parameterless one leaves
		/// whatever the base class sets.
		/// </summary>
		public PR_Promotion(JObject data) {
			socialType = SocialType.Promotion;
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);
			title = PR_Utility.ParseString(data, "title", false);
			slug = PR_Utility.ParseString(data, "slug", false);
			description = PR_Utility.ParseString(data, "description", false);

			credits = PR_Utility.ParseInt(data, "credits");
			gems = PR_Utility.ParseInt(data, "gems");
			tickets = PR_Utility.ParseInt(data, "tickets");
			dealer_tickets = PR_Utility.ParseInt(data, "dealer_tickets");
			vip_days = PR_Utility.ParseInt(data, "vip_days");

			price_en = PR_Utility.ParseFloat(data, "price_en");
			price_mm = PR_Utility.ParseInt(data, "price_mm");

			images = PR_Utility.ParseHashtable(data, "images");
			images_mm = PR_Utility.ParseHashtable(data, "images_mm");
			store_ids = PR_Utility.ParseHashtable(data, "store_ids");
			start_date = PR_Utility.ParseDate(data, "start_date");
			end_date = PR_Utility.ParseDate(data, "end_date");
			// CastData runs last, after every field has been filled.
			CastData();
		}

		/// <summary>
		/// Writes only text, reward counts and prices. Images, store IDs and dates are left out, so
		/// the result cannot rebuild a full promotion.
		/// </summary>
		public string toJSON()
		{
			Hashtable data = new Hashtable();
			data.Add("title", title);
			data.Add("slug", slug);
			data.Add("description", description);

			data.Add("credits", credits);
			data.Add("gems", gems);
			data.Add("tickets", tickets);
			data.Add("dealer_tickets", dealer_tickets);
			data.Add("vip_days", vip_days);

			data.Add("price_en", price_en);
			data.Add("price_mm", price_mm);

			return data.toJson();
		}

		public static void GetPromotionPackages(Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Promotion promotion = new PR_Promotion();
			promotion.GetPromotionPackagesInternal(callbackFunction);
		}

		public static void CachePromotionPackages(Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Promotion promotion = new PR_Promotion();
			promotion.GetPromotionPackagesInternal(callbackFunction);
		}

		public void GetPromotionPackagesInternal(Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);

			callbackMiddleware = callbackFunction;
			Get("/packages", ht, callBackPromotions);
		}

		protected int callBackPromotions(UnityEngine.WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				if(!PR_Config.bReleaseVersion)
					Debug.Log(www.text);

				int response_code = 0;
				JArray data = LoadJDataArray(www.text, out response_code);

				if (response_code == 200)
				{
					// Only the array's JSON text is cached. An error or a non-200 code leaves the
					// earlier cache in place.
					PR_Profile.CachedPromotions = data.ToString();
				}
			}
			else
			{
				if(!PR_Config.bReleaseVersion)
					Debug.Log(www.error);
			}

			// The caller's callback runs on success, on a transport error and on a non-200 code
			// alike.
			if (callbackMiddleware != null)
				callbackMiddleware(www);

			return 0;
		}
	}
}
