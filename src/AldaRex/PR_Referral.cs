/*
 * Sends referral requests: it sets referral and referee codes, lists referred players and sales,
 * gets a summary and claims points. Each static method makes a fresh instance and calls a private
 * Internal method, which builds a Hashtable with AddAppDetails plus its own fields. Claim requests
 * always go through callBackUpdatePlayer, which refreshes the cached player from the reply and
 * then calls the caller's callback held in callBackMiddleware. UpdateReferralCode uses that
 * handler only when no callback is given. The other requests hand the caller's callback straight
 * to Get or Post.
 */
namespace AldaRex
{
	using System.Collections;
	using System;
	using Newtonsoft.Json.Linq;

    public class PR_Referral : BaseEnhancedScrollerData
    {
        /// <summary>
        /// Only the two claim methods assign this field. When UpdateReferralCode reaches
        /// callBackUpdatePlayer, the field is null and nothing further is called.
        /// </summary>
        private Func<UnityEngine.WWW, int> callBackMiddleware;

		public PR_Referral() { }

		public PR_Referral(JObject data) {
			SetData(data);
		}


		// Static

		public static void UpdateReferralCode(string referral_code, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.UpdateReferralCodeInternal(referral_code, callbackFunction);
		}

		public static void UpdateRefereeCode(string referee_code, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.UpdateRefereeCodeInternal(referee_code, callbackFunction);
		}

		public static void GetReferralPlayers(int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.GetReferralPlayersInternal(page_index, count_per_page, callbackFunction);
		}

		public static void GetReferralSales(int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.GetReferralSalesInternal(page_index, count_per_page, callbackFunction);
		}

		public static void GetReferralBrief(Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.GetReferralBriefInternal(callbackFunction);
		}

		public static void ClaimReferralPoints(string sale_id, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.ClaimReferralPointsInternal(sale_id, callbackFunction);
		}

		public static void ClaimAllReferralPoints(string type, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Referral referral = new PR_Referral();
			referral.ClaimAllReferralPointsInternal(type, callbackFunction);
		}

		void UpdateReferralCodeInternal(string referral_code, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("referral_code", referral_code);

			// With a caller callback, the player refresh in callBackUpdatePlayer is skipped
			// altogether.
			if (callbackFunction == null) {
				Post("/referral/referral_code", ht, callBackUpdatePlayer);
			} else {
				Post("/referral/referral_code", ht, callbackFunction);
			}
		}

		void UpdateRefereeCodeInternal(string referee_code, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("referee_code", referee_code);

			Post("/referral/referee_code", ht, callbackFunction);
		}

		void GetReferralPlayersInternal(int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("page_index", page_index);
			ht.Add("count_per_page", count_per_page);

			// The paging values go out unchanged, the same as for the sales list below.
			Get("/referrals", ht, callbackFunction);
		}

		void GetReferralSalesInternal(int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("page_index", page_index);
			ht.Add("count_per_page", count_per_page);

			Get("/referral/sales", ht, callbackFunction);
		}

		void GetReferralBriefInternal(Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);

			Get("/referral/info", ht, callbackFunction);
		}

		void ClaimReferralPointsInternal(string sale_id, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("sale_id", sale_id);

			// The callback is stored before Post so that callBackUpdatePlayer can forward the
			// response afterwards. A fresh instance per static call keeps claims from overwriting
			// each other's callback.
			callBackMiddleware = callbackFunction;
			Post("/referral/claim", ht, callBackUpdatePlayer);
		}

		void ClaimAllReferralPointsInternal(string type, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("type", type);

			callBackMiddleware = callbackFunction;
			Post("/referral/claim_all", ht, callBackUpdatePlayer);
		}

		protected int callBackUpdatePlayer(UnityEngine.WWW www)
		{
			// On a transport error this block is skipped, so the busy indicator is not hidden and
			// no message shows; only the caller's callback sees the response.
			if (string.IsNullOrEmpty(www.error))
			{
				BusyIndicatorBox.instance.Hide();
				int response_code = -1;
				Hashtable data = PR_Resource.LoadData(www.text, out response_code);

				if (response_code == 200) {
					// The profile is written to the cache as JSON before GlobalVariables.Player is
					// taken from PR_Player.Player, so these two steps run in this order.
					PR_Profile.Player = data.toJson();
					GlobalVariables.Player = PR_Player.Player;
					// A banned player gets a warning box with no buttons and is logged out, and
					// the refresh event still fires. Otherwise only the refresh event fires.
					if (GlobalVariables.Player.is_banned)
					{
						UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
						PR_User.Logout();
						PR_Events.FirePlayerRefreshEvent(true);
					}
					else
					{
						PR_Events.FirePlayerRefreshEvent(true);
					}
				}
				else 
				{
					// A non-200 reply shows the raw response text in an error box with an OK
					// button.
					UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
				}
			}

            // This runs after the refresh or error handling on every outcome, including a
            // transport error.
            if(callBackMiddleware != null)
                callBackMiddleware(www);

            return 0;
		}
    }
}
