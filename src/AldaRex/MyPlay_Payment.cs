/*
 * Describes one payment option and runs the payment flows against the billing servers. The static
 * curPayment holds the active payment: SetPaymentInfo has to run first, because the static entry
 * points GetPaymentProviders, GetReddotPayment and ProcessScratchCardCode only log when it is null
 * and then call into it anyway. Those entry points build a Hashtable of form fields and hand it to
 * GetDirect with either the caller's callback or callBackDefault. The coroutines
 * ProcessSMSBilling, ProcessRedDotPayment and ProcessTopUpRegistration poll a status URL up to
 * five times at fixed waits and invoke a callback only when the response body reports success.
 * SetData fills the display fields from a server row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRex;

namespace AldaRex
{
	public class MyPlay_Payment : PR_Resource {
		
		/// <summary>
		/// Shared by every static entry point; ProcessSMSBilling and ProcessRedDotPayment also read
		/// url, cmd1, cmd2, voucher, id and gid from here rather than from the instance they run
		/// on.
		/// </summary>
		public static MyPlay_Payment curPayment;
		public int price;
        public int discount;
        /// <summary>
        /// Each Internal method and ProcessTopUpRegistration overwrite this, but only
        /// ProcessTopUpRegistration reads it, after its waits, so a later call on the same object
        /// replaces the callback that the polling will use.
        /// </summary>
        private Func<WWW, int> callbackMiddleware; 
		public string id = "";
		public string gid = "";
		public string sku = "";
		public string callback = "";
		public string voucher = "";
		public string type = "";
		public string action_en = "";
		public string action_mm = "";
		public string desc_en = "";
		public string desc_mm = "";
		public string info_en = "";
		public string info_mm = "";
		public string url = "";
		public string cmd1 = "";
		public string cmd2 = "";
		public string param = "";
		public string icon = "";
		public string loc = "";
		public string cap_en = "";
		public string cap_mm = "";
		public string sub_en = "";
		public string sub_mm = "";

		/// <summary>
		/// Sets only the fields needed for a request; the display fields keep their empty-string
		/// defaults.
		/// </summary>
		public MyPlay_Payment(string id,string gid,string sku,int price,string callback)
		{
			this.id = id;
			this.gid = gid;
			this.sku = sku;
			this.callback = callback;
            this.price = price;
		}

        public MyPlay_Payment()
        {

        }

		/// <summary>
		/// Only the display fields and dates come from the row, so id, gid, sku, price and callback
		/// keep their defaults ("" and 0).
		/// </summary>
		public MyPlay_Payment(Hashtable data)
		{
			SetData (data);
        }


        public static void SetPaymentInfo(string id,string gid,string sku,int price,string callback)
		{
			curPayment =  new MyPlay_Payment(id,gid,sku,price,callback);
			
		}



        public static void GetPaymentProviders(Func<WWW,int> callbackFunction=null)
        {
			// curPayment must have been set by SetPaymentInfo; this check only writes a log line
			// and does not return.
			if(curPayment == null)
			{
				Debug.Log("You need to set the payment info first");
			}
			curPayment.GetPaymentProvidersInternal (callbackFunction);
		}

        public static void GetReddotPayment(Func<WWW,int> callbackFunction=null)
		{
			if(curPayment == null)
			{
				Debug.Log("You need to set the payment info first");
			}
			curPayment.GetReddotPaymentInternal(callbackFunction);
		}

		public static void ProcessScratchCardCode(string code,Func<WWW,int> callbackFunction=null)
		{
			if(curPayment == null)
			{
				Debug.Log("You need to set the payment info first");
			}

			// Logged only in non-release builds.
			if(PR_Config.bReleaseVersion == false)
				Debug.Log ("Processing scratch card codes!");
			curPayment.ProcessScratchCardCodeInternal (code, callbackFunction);
		}
       

        

        public static void StopProcessings()
        {

        }

        /// <summary>
        /// Sends an SMS built from curPayment as "&lt;url&gt;&lt;cmd1&gt; &lt;id&gt;_&lt;gid&gt;"
        /// (for example url "A", cmd1 "B", id "7", gid "3" give "AB 7_3"), then polls pullpay.php
        /// five times, 6 seconds apart, so it gives up after about 30 seconds plus request time.
        /// </summary>
        public IEnumerator ProcessSMSBilling(Func<WWW,int> callbackFunction=null)
        {
			string strSMS = string.Format("{0}{1} {2}_{3}",curPayment.url,curPayment.cmd1,curPayment.id,curPayment.gid);
			Debug.Log("Sending SMS to MPT : " + strSMS);
            string strMPTBillingNo = "8405";
            PR_NativeWrapper.SendSMSDirect(strMPTBillingNo, strSMS);

            
            for(int i=0;i<5;i++)
            {
            	yield return new WaitForSeconds(6);
				// The poll uses this instance's id and gid, not curPayment's; Time.time changes
				// between polls, so every request URL is different.
				string strURL = "http://billing.example/pullpay.php?id="+id+"&payid="+gid+"&ts="+Time.time;
				WWW www = new WWW(strURL);
				yield return www;
				
				


				if(PR_Config.bReleaseVersion == false)
					Debug.Log ("Checking MPT Phone bill completion!");
					
				// Success needs no error and a body of exactly "paid"; if none of the five polls
				// matches, the coroutine ends without calling any callback.
				if(string.IsNullOrEmpty(www.error) && www.text == "paid")
				{
					
					if (callbackFunction != null) {
						callbackFunction.Invoke (www);
					}
                    else {
						callBackDefault (www);
					}

					yield break;
				}

			}
        }

        /// <summary>
        /// Polls TGSSubmit.php five times, 6 seconds apart, with curPayment's voucher and gid, and
        /// accepts a body of "Paid" or "paid".
        /// </summary>
        public IEnumerator ProcessRedDotPayment(Func<WWW,int> callbackFunction=null)
        {
        	Debug.Log("Processing red dot payment");
			for(int i=0;i<5;i++)
            {
            	yield return new WaitForSeconds(6);
            	Debug.Log("Checking for red dot payment");
				// cmd2 is appended straight after "TGSSubmit.php", before the query; with an empty
				// cmd2 the URL is ".../TGSSubmit.php?voc=<voucher>&pid=<gid>".
				string url = "http://billing.example/gcd/reddot/TGSSubmit.php" + curPayment.cmd2 +"?voc=" + curPayment.voucher + "&pid=" + curPayment.gid;
				WWW www = new WWW(url);
				yield return www;

                if(string.IsNullOrEmpty(www.error))
                {
                	if(www.text == "Paid" || www.text == "paid")
                	{
                		callbackFunction.Invoke(www);
                		yield break;
                	}
                }
            }
        }


        /// <summary>
        /// Submits the code to topup.php and then confirms the purchase by polling the purchases
        /// API five times, 5 seconds apart, accepting only a body of "success".
        /// </summary>
        public IEnumerator ProcessTopUpRegistration(string code,Func<WWW,int> callbackFunction=null)
        {
            Hashtable data =new Hashtable();
            data.Add("id", id);
            data.Add("code",code);
            data.Add("payid", gid);
            data.Add("sku",sku);
            data.Add("callback",callback);
            this.callbackMiddleware = callbackFunction;
            
			// With a null callback the topup.php response is not handled here; the result is found
			// only by the polling below.
			GetDirect( PR_Config.myplayHost+"topup.php",data,null);
				
			int i;
			for(i=0;i<5;i++)
			{
				yield return new WaitForSeconds(5);


				string appID = AppID;
				string appKey = AppKey;
				string secretCode = PR_Config.SecretCode;
				string iap_id = "full_version_upgrade";
				// The confirmation code is read from GlobalVariables.temp_code, not from the code
				// parameter.
				string confirmationCode = GlobalVariables.temp_code;
				string source = "my_play";

				string strURL = string.Format("https://api.example/myplay/purchases?app_id={0}&app_key={1}&secret_code={2}@&iap_id={3}&confirmation_code={4}&source={5}",appID,appKey,secretCode,iap_id,confirmationCode,source);

				WWW www = new WWW(strURL);
				yield return www;
				if(PR_Config.bReleaseVersion == false)
					Debug.Log ("Checking Belverex Topup bill completion!");
				if(string.IsNullOrEmpty(www.error) && www.text == "success")
				{
					if (callbackMiddleware != null) {
						callbackMiddleware.Invoke (www);
					}
                    else {
						callBackDefault (www);
					}

					yield break;
				}
			}

			// i only reaches 5 when no poll succeeded, because success leaves through yield break;
			// the busy indicator is then hidden and an error box is shown.
			if(i>=5)
			{
				BusyIndicatorBox.instance.Hide();
				UI_MessageBox.instance.Show(null,"ID_Error","ID_MyPlay_WrongCode", MessageBoxType.OK, 1, true);
			}
        }

		public  void SetData(Hashtable data)
		{
			type = PR_Utility.ParseString(data,"type");
			action_en = PR_Utility.ParseString(data,"action_en");
			action_mm = PR_Utility.ParseString(data,"action_mm");
			desc_en = PR_Utility.ParseString(data,"desc_en");
			desc_mm = PR_Utility.ParseString(data,"desc_mm");
			info_en = PR_Utility.ParseString(data,"info_en");
			info_mm = PR_Utility.ParseString(data,"info_mm");
			url = PR_Utility.ParseString(data,"url");
			cmd1 = PR_Utility.ParseString(data,"cmd1");
			cmd2 = PR_Utility.ParseString(data,"cmd2");
			param = PR_Utility.ParseString(data,"param");
			icon = PR_Utility.ParseString(data,"icon");
			loc = PR_Utility.ParseString(data,"loc");
			cap_en = PR_Utility.ParseString(data,"cap_en");
			cap_mm = PR_Utility.ParseString(data,"cap_mm");
			sub_en = PR_Utility.ParseString(data,"sub_en");
			sub_mm = PR_Utility.ParseString(data,"sub_mm");
			created_at = PR_Utility.ParseDate(data, "created_at");
			updated_at = PR_Utility.ParseDate(data, "updated_at");
		}
      
		/// <summary>
		/// Unlike the other request builders, this one URL-escapes the callback before sending it.
		/// </summary>
		public  void GetPaymentProvidersInternal (Func<WWW,int> callbackFunction)
        {   
            Hashtable data =new Hashtable();
			data.Add("id", id);
			data.Add("gid", gid);
			data.Add("sku",sku);
			data.Add("price",price);
			data.Add("callback",WWW.EscapeURL(callback));


            this.callbackMiddleware = callbackFunction;
            
            // Either way GetDirect receives a callback, so the payments.php response is always
            // handled.
            if (callbackFunction == null)
                GetDirect(PR_Config.myplayHost + "payments.php", data, callBackDefault);
            else
                GetDirect(PR_Config.myplayHost + "payments.php", data, callbackFunction);
            
				
		}

        /// <summary>
        /// Sends the same data under other field names (cuid, item, amt) to the red dot host.
        /// </summary>
        public void GetReddotPaymentInternal(Func<WWW, int> callbackFunction = null)
		{   
			Hashtable data =new Hashtable();
			data.Add("cuid", id);
			data.Add("item", sku);
			data.Add("amt",price);
			data.Add("callback",callback);

            this.callbackMiddleware = callbackFunction;
            
            if (callbackFunction == null)
                GetDirect(PR_Config.myplayHostReddot + "TGSSubmit.php", data, callBackDefault);
            else
                GetDirect(PR_Config.myplayHostReddot + "TGSSubmit.php", data, callbackFunction);
            
		}

        /// <summary>
        /// Sends the same fields as ProcessTopUpRegistration but to unlockcode.php, and handles the
        /// reply through the callback instead of polling.
        /// </summary>
        public void ProcessScratchCardCodeInternal(string code,Func<WWW,int> callbackFunction=null)
		{
			Hashtable data =new Hashtable();
			data.Add("id", id);
			data.Add("code",code);
			data.Add("payid", gid);
			data.Add("sku",sku);
			data.Add("callback",callback);


            this.callbackMiddleware = callbackFunction;

            if (callbackFunction == null)
                GetDirect(PR_Config.myplayHost + "unlockcode.php", data, callBackDefault);
            else
                GetDirect(PR_Config.myplayHost + "unlockcode.php", data, callbackFunction);

		}

       
	}
}
