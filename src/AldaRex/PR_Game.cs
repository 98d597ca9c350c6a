using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	/// <summary>
	/// A game of the catalogue: localised title and short description, images, store links and the
	/// bundle id that tells whether it is already on the device.
	/// </summary>
	public class PR_Game : BaseEnhancedScrollerData
	{
		// Instance variables
		public string slug = string.Empty;
		public string bundle_id = string.Empty;
		public JObject desc_short = new JObject();
		public JObject images = new JObject();
		public JObject store_links = new JObject();

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_Game()
		{
		}

		public PR_Game(JObject data)
		{
			this.socialType = SocialType.Game;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			// The base reads title and description and localises the title.
			base.SetData(data);

			slug = PR_Utility.ParseString(data, "slug", false);
			bundle_id = PR_Utility.ParseString(data, "bundle_id", false);
			desc_short = PR_Utility.ParseHashtable(data, "desc_short");
			images = PR_Utility.ParseHashtable(data, "images");
			store_links = PR_Utility.ParseHashtable(data, "store_links");

			CastData();
		}

		/// <summary>
		/// The title in the player's language.
		/// </summary>
		public string Title
		{
			get
			{
				return localised_title;
			}
		}

		public bool IsInstalled
		{
			get
			{
				return PR_NativeWrapper.IsAppInstalled(bundle_id);
			}
		}

		/// <summary>
		/// The Play Store link; on the "mm" network an "M" is appended, as Box_InterstitialAds
		/// does for the same links.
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
		public static void GetGames(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_Game game = new PR_Game();
			game.GetGamesInternal(type, order_by, order, page_index, count_per_page, callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Methods
		// -----------------------------------------------------
		public void GetGamesInternal(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			// An empty type asks for every game.
			if (!string.IsNullOrEmpty(type))
			{
				hashtable.Add("type", type);
			}
			hashtable.Add("order_by", order_by);
			hashtable.Add("order", order);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);

			if (callbackFunction == null)
				Get("/games", hashtable, callBackDefault);
			else
				Get("/games", hashtable, callbackFunction);
		}
	}
}
