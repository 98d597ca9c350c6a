/*
 * Builds and sends payment requests for three flows (direct billing, top-up card redemption, and
 * exchanging gift points for bills) and maps a server response table onto payment fields. Each
 * static entry point creates a new PR_Payment and calls its matching instance method. That method
 * fills a Hashtable, starting with AddAppDetails, and posts it through PR_Resource.Post. When no
 * callback is given, the inherited callBackDefault handles the reply.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
    public class PR_Payment : PR_Resource
    {
        public string recipientMsisdn;
        public string clientTransId;
        public string status;
        public DateTime timestamp;

        public PR_Payment() {}

        public PR_Payment(Hashtable data)
        {
            SetData(data);
        }

        /// <summary>
        /// Reads every field by key through PR_Utility, including the inherited created_at and
        /// updated_at. Each call rewrites all six fields from the given table.
        /// </summary>
        public override void SetData(Hashtable data)
        {
            recipientMsisdn = PR_Utility.ParseString(data, "recipientMsisdn");
            clientTransId = PR_Utility.ParseString(data, "clientTransId");
            status = PR_Utility.ParseString(data, "status");
            timestamp = PR_Utility.ParseDate(data, "timestamp");
            created_at = PR_Utility.ParseDate(data, "created_at");
            updated_at = PR_Utility.ParseDate(data, "updated_at");
        }

        /// <summary>
        /// The instance exists only to reach the inherited request helpers. Its data fields stay
        /// unset because nothing calls SetData on it.
        /// </summary>
        public static void MakeBelverexDirectBillingPayment(string product_code, string ph_no, string amount, Func<WWW,int> callbackFunction=null)
        {
            PR_Payment payment = new PR_Payment();
            payment.MakeBelverexDirectBillingPaymentInternal(product_code, ph_no, amount, callbackFunction);
        }

        public static void MakePaymentFromTopupCard(string telecom_type, string topup_code, Func<WWW,int> callbackFunction=null)
        {
            PR_Payment payment = new PR_Payment();
            payment.MakePaymentFromTopupCardInternal(telecom_type, topup_code, callbackFunction);
        }

        public static void ExchangeWithBills(string ph_no, int gift_points_amount, Func<WWW,int> callbackFunction=null)
        {
            PR_Payment payment = new PR_Payment();
            payment.ExchangeWithBillsInternal(ph_no, gift_points_amount, callbackFunction);
        }

        public void MakeBelverexDirectBillingPaymentInternal(string product_code, string ph_no, string amount, Func<WWW,int> callbackFunction=null)
        {
            // AddAppDetails runs first, so the request keys land in the same table. Hashtable.Add
            // throws ArgumentException if any of these keys was already added by it.
            Hashtable table = new Hashtable();
            AddAppDetails(ref table);
            table.Add("product_code", product_code);
            table.Add("ph_no", ph_no);
            table.Add("amount", amount);
            table.Add("belverex_config", "belverex-config");
            // GlobalVariables.iapItem must be set before this call, since toJSON is invoked on it
            // directly. The item travels as a JSON string inside the form table.
            table.Add("iap_item", GlobalVariables.iapItem.toJSON());
            
            // A null callback is replaced by the inherited callBackDefault, so the post still gets
            // a handler.
            if (callbackFunction == null)
                PR_Resource.Post("/connect/payment/direct_charging", table, callBackDefault);
            else
                PR_Resource.Post("/connect/payment/direct_charging", table, callbackFunction);
        }

        public void MakePaymentFromTopupCardInternal(string telecom_type, string topup_code, Func<WWW,int> callbackFunction=null)
        {
            Hashtable table = new Hashtable();
            AddAppDetails(ref table);

            table.Add("telecom_type", telecom_type);
            table.Add("topup_code", topup_code);

            // The same iap_item requirement as the direct billing request applies here. No amount
            // is sent, only the card's telecom type and code.
            string iapJson = GlobalVariables.iapItem.toJSON();
            table.Add ("iap_item", iapJson);
            
            if (callbackFunction == null)
                PR_Resource.Post("/payment/topup_card", table, callBackDefault);
            else
                PR_Resource.Post("/payment/topup_card", table, callbackFunction);
        }

        public void ExchangeWithBillsInternal(string ph_no, int gift_points_amount, Func<WWW,int> callbackFunction=null)
        {
            Hashtable table = new Hashtable();
            AddAppDetails(ref table);
            table.Add("ph_no", ph_no);
            // The gift points count is added as an int, unlike the string amount of direct
            // billing. This table carries no iap_item.
            table.Add("gift_points_amount", gift_points_amount);
            
            if (callbackFunction == null)
                PR_Resource.Post("/exchange/bills", table, callBackDefault);
            else
                PR_Resource.Post("/exchange/bills", table, callbackFunction);
        }
    }
}
