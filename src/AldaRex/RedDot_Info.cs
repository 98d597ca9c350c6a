/*
 * Holds one red dot payment record with its id, voucher, barcode and status, built either directly
 * or from a server Hashtable through SetData.
 */
using UnityEngine;
using System;
using System.Collections;
using AldaRex;

namespace AldaRex
{
	public class RedDot_Info : PR_Resource {
		
		private Func<WWW,int> callbackMiddleware; 
		private double id;
		public string voucher = "";
		public string barcode = "";
		public string status = "";

		

		public RedDot_Info(double id, string voucher, string barcode, string status)
		{
			this.id = id;
			this.voucher = voucher;
			this.barcode = barcode;
			this.status = status;
			
		}

		public RedDot_Info()
		{

		}

		public RedDot_Info(Hashtable data)
		{
			SetData (data);
        }



        public static void LoadPaymentInfo(Func<WWW,int> callbackFunction=null)
        {
			
		}

		
        

      

        public  void SetData(Hashtable data)
		{
			// The id is parsed as a double, matching the private field type.
			id = PR_Utility.ParseDouble(data,"id");
			voucher = PR_Utility.ParseString(data,"voucher");
			barcode = PR_Utility.ParseString(data,"barcode");
			status = PR_Utility.ParseString(data,"status");

			
		}
        

        

       
	}
}
