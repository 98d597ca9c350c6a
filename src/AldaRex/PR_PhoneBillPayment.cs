/*
 * Sends a request to start a phone bill payment, carrying the amount to pay, the telecom, the
 * sender number, and the gem, credit, money point and ticket counts to add. The static
 * StartPayment creates a new instance and calls StartPaymentInternal, which builds the form table
 * and posts it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
    public class PR_PhoneBillPayment : PR_Resource
    {
        public PR_PhoneBillPayment() {}

        public PR_PhoneBillPayment(Hashtable data)
        {
            SetData(data);
        }

        /// <summary>
        /// This is empty, so the Hashtable constructor keeps nothing from the data it receives.
        /// </summary>
        public override void SetData(Hashtable data)
        {
        }

        public static void StartPayment(int amount_to_pay, string telecom, string sender_ph_no, int gems_to_add, 
            int credits_to_add, int money_points_to_add, int tickets_to_add, Func<WWW,int> callbackFunction=null)
        {
            PR_PhoneBillPayment Payment = new PR_PhoneBillPayment();
            Payment.StartPaymentInternal(amount_to_pay, telecom, sender_ph_no, gems_to_add,
                credits_to_add, money_points_to_add, tickets_to_add, callbackFunction);
        }

        public void StartPaymentInternal(int amount_to_pay, string telecom, string sender_ph_no, int gems_to_add, 
            int credits_to_add, int money_points_to_add, int tickets_to_add, Func<WWW,int> callbackFunction=null)
        {
            Hashtable table = new Hashtable();
            AddAppDetails(ref table);
            table.Add("amount_to_pay", amount_to_pay);
            table.Add("telecom", telecom);
            table.Add("sender_ph_no", sender_ph_no);
            table.Add("gems_to_add", gems_to_add);
            table.Add("credits_to_add", credits_to_add);
            table.Add("money_points_to_add", money_points_to_add);
            table.Add("tickets_to_add", tickets_to_add);

            // The callback goes to Post exactly as given, with no substitution of callBackDefault.
            PR_Resource.Post("/payment/phone_bill/start", table, callbackFunction);
        }

    }
}
