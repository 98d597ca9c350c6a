/*
 * Models an unlock code record from a server Hashtable and posts a request to buy one. SetData
 * reads each field through PR_Utility, so a missing or mistyped key leaves an empty string, false
 * or 0. Buy makes a blank instance and calls BuyInternal, which builds a table with AddAppDetails
 * plus the shop id and price and posts it to /unlock_code/buy, using callBackDefault when no
 * callback is given.
 */
using UnityEngine;
using System.Collections;
using System;

namespace AldaRex
{
	/// <summary>
	/// A game unlock code the user bought (listed by PR_User.GetUnlockCodes), and the call that
	/// buys one after the payment went through.
	/// </summary>
	public class PR_UnlockCode : PR_Resource
	{
		public string unlock_code = string.Empty;
		public string shop_id = string.Empty;
		public bool published = false;
		public bool activated = false;
		public int price_mmk = 0;

		public PR_UnlockCode()
		{
		}

		public PR_UnlockCode(Hashtable data)
		{
			SetData(data);
		}

		public override void SetData(Hashtable data)
		{
			base.SetData(data);

			unlock_code = PR_Utility.ParseString(data, "unlock_code");
			shop_id = PR_Utility.ParseString(data, "shop_id");
			// Reads as true from a bool, the text "true" or "1", or a nonzero number.
			published = PR_Utility.ParseBool(data, "published");
			activated = PR_Utility.ParseBool(data, "activated");
			// The value is read as a double and cast, so the text "1500.7" gives 1500.
			price_mmk = PR_Utility.ParseInt(data, "price_mmk");
		}

		public static void Buy(string shop_id, int price_mmk, Func<WWW, int> callbackFunction = null)
		{
			PR_UnlockCode unlockCode = new PR_UnlockCode();
			unlockCode.BuyInternal(shop_id, price_mmk, callbackFunction);
		}

		public void BuyInternal(string shop_id, int price_mmk, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails(ref data);
			data.Add("shop_id", shop_id);
			data.Add("price_mmk", price_mmk);

			if (callbackFunction == null)
				Post("/unlock_code/buy", data, callBackDefault);
			else
				Post("/unlock_code/buy", data, callbackFunction);
		}
	}
}
