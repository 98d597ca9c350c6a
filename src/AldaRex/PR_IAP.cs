/*
 * Holds one in-app purchase product: its display text, its identifier in each store, two price
 * strings, and credit and request-code numbers. It is either built empty with the field defaults
 * or filled from a hashtable of decoded JSON. btnIAP reads the name, description and prices to
 * fill a shop row.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace AldaRex {
  public class PR_IAP {
    public string name = string.Empty;
    public string description = string.Empty;
    public string type = string.Empty;
    public string appstore_id = string.Empty;
    public string playstore_id = string.Empty;
    public string amazon_id = string.Empty;
    public string norrovan_id = string.Empty;
    /// <summary>
    /// Prices are kept as text because btnIAP appends a currency label directly, so "0.99" shows as
    /// "0.99USD".
    /// </summary>
    public string price_en = "0.99";
    public string price_my = "1000";
    public int credits = 0;
    public int request_code = 0;
    public string belverex_product_code = string.Empty;
    public string belverex_offer_name = string.Empty;

    /// <summary>
    /// Constructor:
    /// </summary>
    public PR_IAP() : base() { }

    /// <summary>
    /// Constructor: set json data info on this object
    /// </summary>
    public PR_IAP(Hashtable data) : base() {
      SetData(data);
    }

    /// <summary>
    /// Overwrites every field, so the initialisers above apply only after the parameterless
    /// constructor. A key absent from data yields whatever PR_Utility's parsers return for it.
    /// </summary>
    public void SetData(Hashtable data) {
      name = PR_Utility.ParseString(data, "name");
      description = PR_Utility.ParseString(data, "description");
      type = PR_Utility.ParseString(data, "type");
      appstore_id = PR_Utility.ParseString(data, "appstore_id");
      playstore_id = PR_Utility.ParseString(data, "playstore_id");
      amazon_id = PR_Utility.ParseString(data, "amazon_id");
      norrovan_id = PR_Utility.ParseString(data, "norrovan_id");
      price_en = PR_Utility.ParseString(data, "price_en");
      price_my = PR_Utility.ParseString(data, "price_my");
      credits = PR_Utility.ParseInt(data, "credits");
      request_code = PR_Utility.ParseInt(data, "request_code");
      belverex_product_code = PR_Utility.ParseString(data, "belverex_product_code");
      belverex_offer_name = PR_Utility.ParseString(data, "belverex_offer_name");
    }
  }
}
