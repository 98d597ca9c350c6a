/*
 * Holds one purchasable store product read from a JSON object. SetData fills the base resource
 * first, then the text fields, the per-store product ids nested under "iap_ids", the reward
 * amounts and a price table. One localised price is picked from that table by the device's SIM
 * country code. toJSON writes a subset back out as a JSON string, including title and description
 * from the base class. PromotionItem in this document passes toJSON output from
 * GlobalVariables.iapItem into attempted-sale records.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class IAPItem : AldaRex.PR_Resource 
{
	public string		sku				= string.Empty;
	public string		image_url		= string.Empty;
	
	public string		bonus_message	= string.Empty;
	public int			bonus_percentage= 0;
	
	public string		icon			= string.Empty;
	
	public string		type			= string.Empty;
	public string		iap_type		= string.Empty;
	
	public int			credits			= 0;
	public int			gems			= 0;
	public int			money_points	= 0;
	public int			tickets			= 0;

	/// <summary>
	/// Price table keyed by code; SetData replaces it and then reads localised_price from it.
	/// </summary>
	public JObject		price			= new JObject();
	/// <summary>
	/// Per-store id object; the store id and belverex fields below are copied out of it in SetData,
	/// not read from the top level.
	/// </summary>
	public JObject		iap_ids			= new JObject();
	
	public string		appstore_id		= string.Empty;
	public string		playstore_id	= string.Empty;
	public string		amazon_id		= string.Empty;
	public string		norrovan_id	= string.Empty;
	public string		belverex_product_code	= string.Empty;
	public string		belverex_offer_name		= string.Empty;
	
	/// <summary>
	/// The price picked from the price table for languageCode, with an "en" fallback described in
	/// SetData.
	/// </summary>
	public float		localised_price	= 0f;
	
	public IconType		icon_type		= IconType.None;
	
	
	public IAPItem () {}
	/// <summary>
	/// Builds a filled item in one step; the parameterless constructor leaves every field at its
	/// default until SetData is called.
	/// </summary>
	public IAPItem (JObject data)
	{
		SetData (data);
	}
	
	public override void SetData (JObject data)
	{
		// Base data goes first because toJSON later reads title and description, which this method
		// does not set itself.
		base.SetData (data);

		sku = AldaRex.PR_Utility.ParseString (data, "sku");
		image_url = AldaRex.PR_Utility.ParseString (data, "image_url");

		bonus_message = AldaRex.PR_Utility.ParseString (data, "bonus_message");
		icon = AldaRex.PR_Utility.ParseString (data, "icon");

		type = AldaRex.PR_Utility.ParseString (data, "type");
		iap_type = AldaRex.PR_Utility.ParseString (data, "iap_type");

		// Must be parsed before the store ids, which are read from this nested object rather than
		// from data.
		iap_ids = AldaRex.PR_Utility.ParseHashtable (data, "iap_ids");
		appstore_id = AldaRex.PR_Utility.ParseString (iap_ids, "appstore_id");
		playstore_id = AldaRex.PR_Utility.ParseString (iap_ids, "playstore_id");
		amazon_id = AldaRex.PR_Utility.ParseString (iap_ids, "amazon_id");
		norrovan_id = AldaRex.PR_Utility.ParseString (iap_ids, "norrovan_id");
		belverex_product_code = AldaRex.PR_Utility.ParseString (iap_ids, "belverex_product_code");
		belverex_offer_name = AldaRex.PR_Utility.ParseString (iap_ids, "belverex_offer_name");
		
		bonus_percentage = AldaRex.PR_Utility.ParseInt (data, "bonus_percentage");
		credits = AldaRex.PR_Utility.ParseInt (data, "credits");
		gems = AldaRex.PR_Utility.ParseInt (data, "gems");
		money_points = AldaRex.PR_Utility.ParseInt (data, "money_points");
		tickets = AldaRex.PR_Utility.ParseInt (data, "tickets");
		
		price = AldaRex.PR_Utility.ParseHashtable (data, "price");

		// languageCode is filled from the SIM country code, so the price table is looked up by
		// country.
		languageCode = AldaRex.PR_NativeWrapper.SimCountryISO;
		localised_price = AldaRex.PR_Utility.ParseFloat (price, languageCode); 
		
		// Under any code other than "mm", a price of zero or less falls back to the "en" entry.
		// For example, price {"en": 0.99, "th": 0} on a "th" SIM gives 0 and then 0.99, while
		// under "mm" a zero price stays zero.
		if (languageCode != "mm" && localised_price <= 0f)
		{
			localised_price = AldaRex.PR_Utility.ParseFloat (price, "en"); 
		}
	}
	
	/// <summary>
	/// Serialises a subset of fields for sale records; image_url, amazon_id, belverex fields,
	/// money_points and tickets are left out.
	/// </summary>
	public string toJSON ()
	{
		JObject clone = new JObject();
		clone.Add ("sku", sku);
		clone.Add ("bonus_message", bonus_message);
		clone.Add ("icon", icon);
		clone.Add ("type", type);
		clone.Add ("iap_type", iap_type);
		clone.Add ("appstore_id", appstore_id);
		clone.Add ("playstore_id", playstore_id);
		clone.Add ("norrovan_id", norrovan_id);

		clone.Add ("bonus_percentage", bonus_percentage);
		clone.Add ("credits", credits);
		clone.Add ("gems", gems);
		
		clone.Add ("title", title);
		clone.Add ("description", description);
		clone.Add ("price", price);
		
		return clone.ToString ();
	}
}
