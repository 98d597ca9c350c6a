using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
	/// <summary>
	/// Sale record shown in a scroller list; socialType is set to Sale only in the data
	/// constructors.
	/// </summary>
	public class PR_Sale : BaseEnhancedScrollerData
	{
		public bool referral_claimed;

		public IAPItem iap_item = new IAPItem ();
		public PR_Player bought_player = new PR_Player ();
		public string source = string.Empty;
		public string source_type = string.Empty;

		public PR_Sale ()
		{

		}

		public PR_Sale(Hashtable data)
		{
			socialType = SocialType.Sale;
			SetData (data);
		}

		public PR_Sale(Newtonsoft.Json.Linq.JObject data)
		{
			socialType = SocialType.Sale;
			SetData (data);
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(Newtonsoft.Json.Linq.JObject data)
		{
			base.SetData (data);

			// IAPItem and PR_Player are built from the nested objects; a missing object is passed
			// to them as it is parsed.
			iap_item = new IAPItem(PR_Utility.ParseHashtable (data, "iap_item"));
			bought_player = new PR_Player (PR_Utility.ParseHashtable (data, "player"));
			source = PR_Utility.ParseString (data, "source",false);
			source_type = PR_Utility.ParseString (data, "source_type",false);
			referral_claimed = PR_Utility.ParseBool (data, "referral_claimed");
			// Called last so it sees every field set above.
			CastData ();
		}

		#region Static methods

		/// <summary>
		/// Adds the sale record.
		/// </summary>
		/// <param name="iap_item">Iap item.</param>
		/// <param name="source">Source.</param>
		/// <param name="source_type">Source type.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void AddSaleRecord(string iap_item, string source, string source_type, Func<WWW, int> callbackFunction=null)
		{
			PR_Sale p = new PR_Sale ();
			p.AddSaleRecordInternal (iap_item, source,source_type, callbackFunction);
		}

		/// <summary>
		/// Adds an attempted sale record.
		/// </summary>
		/// <param name="iap_item">Iap item.</param>
		/// <param name="source">Source.</param>
		/// <param name="source_type">Source type.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void AddAttemptedSaleRecord(string iap_item, string source, string source_type, Func<WWW, int> callbackFunction=null)
		{
			PR_Sale p = new PR_Sale ();
			p.AddAttemptedSaleRecordInternal (iap_item, source,source_type, callbackFunction);
		}

		#endregion

		#region Non Static methods

		/// <summary>
		/// Adds the sale record internal.
		/// </summary>
		/// <param name="iap_item">Iap item.</param>
		/// <param name="source">Source.</param>
		/// <param name="source_type">Source type.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void AddSaleRecordInternal(string iap_item, string source, string source_type,Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();

			AddAppDetails (ref data);

			data.Add ("iap_item", iap_item);
			data.Add ("source", source);
			data.Add ("source_type", source_type);

			// Without a callback the result is only logged outside release builds.
			if(callbackFunction==null)
				Post ("/sales", data, callBackDefault);
			else
				Post ("/sales", data, callbackFunction);
		}

		/// <summary>
		/// Adds the attempted sale record internal.
		/// </summary>
		/// <param name="iap_item">Iap item.</param>
		/// <param name="source">Source.</param>
		/// <param name="source_type">Source type.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void AddAttemptedSaleRecordInternal(string iap_item, string source, string source_type,Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();

			AddAppDetails (ref data);

			data.Add ("iap_item", iap_item);
			data.Add ("source", source);
			data.Add ("source_type", source_type);

			// Same body as a completed sale, sent to the attempted-sales endpoint instead.
			if(callbackFunction==null)
				Post ("/attempted_sales", data, callBackDefault);
			else
				Post ("/attempted_sales", data, callbackFunction);
		}
		#endregion
	}
}
