using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.XPath;

#if ( RestSharp )
using RestSharp;
#endif
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AldaRex {
	public class EasyPoint : PR_Resource
	{	
		//info param
		public JObject ConfirmRes;
		public string Version;
	  	public string TimeStamp;
	  	public string MessageID;
	  	public string PartnerID;
	  	public string AgentID;
	  	public string DigitalCode;
	  	public string ResCode;
	  	public string ResDesc;
	  	public string TranAmount;
	  	public string TranRef; 
        public string HashValue;
	    private static string easypointCode;
		
		private System.Func<WWW, int> callbackMiddleware = null;
		public EasyPoint()
		{
		}
	  	public  EasyPoint(JObject data)
	    { 
			SetData(data);
		}
	  	
		public void SetData(JObject data){
			ConfirmRes 	   = PR_Utility.ParseHashtable(data, "ConfirmRes");
			Version       = PR_Utility.ParseString(ConfirmRes, "Version");
			TimeStamp       = PR_Utility.ParseString(ConfirmRes, "TimeStamp");
			MessageID       = PR_Utility.ParseString(ConfirmRes, "MessageID");
			PartnerID       = PR_Utility.ParseString(ConfirmRes, "PartnerID");
			AgentID       = PR_Utility.ParseString(ConfirmRes, "AgentID");
			DigitalCode       = PR_Utility.ParseString(ConfirmRes, "DigitalCode");
			ResCode       = PR_Utility.ParseString(ConfirmRes, "ResCode");
			ResDesc       = PR_Utility.ParseString(ConfirmRes, "ResDesc");
			TranAmount       = PR_Utility.ParseString(ConfirmRes, "TranAmount");
			TranRef       = PR_Utility.ParseString(ConfirmRes, "TranRef");
			HashValue       = PR_Utility.ParseString(ConfirmRes, "HashValue");
		}
	    public static void RedeemEasypoints(string digital_code, int amount, System.Func<WWW, int> callbackFunction = null){
			EasyPoint ep = new EasyPoint ();
			easypointCode = digital_code;
			ep.RedeemEasypointsInternal (digital_code, amount, callbackFunction);
		}
		public void RedeemEasypointsInternal(string digital_code, int amount, System.Func<WWW, int> callbackFunction = null)
	    {
			Hashtable props = new Hashtable();
			PR_Resource.AddAppDetails(ref props);
			props.Add("digital_code", digital_code);
			props.Add("amount",amount);
			if(PR_Config.instance.bEasypointDemo){
				props.Add("settings_slug", "easypoints-settings-sandbox");
			}else{
				props.Add("settings_slug", "easypoints-settings");
			}
			callbackMiddleware = callbackFunction;
#if (RestSharp)
			var request = CreateRequestPost("/easypoints/redeem", props);
			Dispatch(request, "", callbackEasyPoints); 
#else
			Post("/easypoints/redeem", props, callbackEasyPoints);
#endif
		}

	    private int callbackEasyPoints(WWW www)
        {
          BusyIndicatorBox.instance.Hide();
          if( string.IsNullOrEmpty(www.error) )
          {
            int statusCode =-1;
            JObject obj = LoadJData(www.text, out statusCode);
			EasyPoint easypoints  = new EasyPoint(obj);
            if(statusCode==200){
              if(easypoints.ResCode=="00"){//00 > Success

				PR_IAPManager.instance.MakeIAPPaymentSucceed("easypoints", EasyPoint.easypointCode);
              }
            }
            else{
              UI_MessageBox.instance.Show(null, "Error",easypoints.ResDesc, MessageBoxType.OK,1,false);
            }
          }
          else{
            UI_MessageBox.instance.Show(null, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
          }
			if (callbackMiddleware != null)
			{
			  	callbackMiddleware(www);
			}
          return 0;
        }

		private string GenerageXMLTag(string easypointCode)
		{
			string paymentAPIVersion = "1.1";
			string timestamp = string.Format("{0:yyyy-MM-dd HH:mm:ss:fff}",System.DateTime.UtcNow);
			int MessageID = 1;
			string partnerID = PR_Config.instance.PartnerID;
			string partnerKey = PR_Config.instance.PartnerKey;
			int localisedPrice = (int)GlobalVariables.iapItem.localised_price;

			string plainSignature = string.Format("{0}{1}{2}{3}{4}{5}",paymentAPIVersion, timestamp, MessageID, partnerID, easypointCode, GetCurrencyCode(localisedPrice));
			string hmac = getHMAC(plainSignature, partnerKey);

			string data = string.Format("<ConfirmReq><Version>{0}</Version><TimeStamp>{1}</TimeStamp><MessageID>{2}</MessageID><PartnerID>{3}</PartnerID><DigitalCode>{4}</DigitalCode><TranAmount>{5}</TranAmount><HashValue>{6}</HashValue></ConfirmReq>",paymentAPIVersion, timestamp, MessageID, partnerID, easypointCode, GetCurrencyCode(localisedPrice), hmac);
			return data;
		}

		private string GetCurrencyCode(int amount)
		{

			StringBuilder result = new StringBuilder();
			int amountLen = (amount.ToString()).Length+2;
			for(int i=0;i<12-amountLen;i++){
				result.Append ("0");
			}
			result.Append (amount.ToString () + "00");
			return result.ToString ();
		}

		private string getHMAC(string signatureString, string secretKey)
		{
			Encoding encoding = new UTF8Encoding();

			byte[] keyByte = encoding.GetBytes(secretKey);

			HMACSHA1 hmacsha1 = new HMACSHA1(keyByte);

			byte[] messageBytes = encoding.GetBytes(signatureString);
			byte[] hashmessage = hmacsha1.ComputeHash(messageBytes);
			return ByteArrayToHexString(hashmessage);
			
		}

		private string ByteArrayToHexString(byte[] Bytes)
		{
			string Hex = "0123456789ABCDEF";
			StringBuilder Result = new StringBuilder();

			foreach (byte B in Bytes)
			{
				Result.Append(Hex[B >> 4]);
				Result.Append(Hex[B & 0xF]);
			}

			return Result.ToString();
		}

#if (RestSharp)
		private int CallBackRedeem(IRestResponse response)
    	{
			if((int) response.StatusCode == 200)
      		{
				try
				{
					string resCode = string.Empty;
					string resDesc = string.Empty;

					TinyXmlReader reader = new TinyXmlReader(response.Content);

					while (reader.Read())
					{
						if (reader.tagName == "ResCode" && reader.isOpeningTag)
						{
							resCode = reader.content.ToString();
						}
						else if (reader.tagName == "ResDesc" && reader.isOpeningTag)
						{
							resDesc = reader.content.ToString();
						}
					}

					EasyPointResCode parsedResCode = (EasyPointResCode)int.Parse(resCode);
				}
				catch (FileNotFoundException) {
					UnityEngine.Debug.Log("Failed to load xml format");
				}
      		}
      		return 0;
    	} 
#endif
	
	}
}
