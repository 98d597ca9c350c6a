/*
 * Static facade over the Java plugin. InitialiseDRM must run first on Android, because the other
 * calls forward by method name through the NorroVanMain helpers and rely on the handles it sets.
 * EncryptText and DecryptText are plain managed Rijndael and never touch Java.
 */
using UnityEngine;
using System;

namespace NorroVan {
	public class NorroVanPlugin : NorroVanMain {

		/// <summary>
		/// Does nothing off Android, leaving every handle null. On Android it fetches the plugin
		/// singleton through the static "instance", then the current activity and a class handle,
		/// and finally passes the key, ID and debug flag to the plugin.
		/// </summary>
		public static void InitialiseDRM(string appKey, string appID, bool bDebug = false) {

			if (!Application.platform.Equals (RuntimePlatform.Android)) {
				return;
			}

			// The using block disposes only the class handle; the returned instance is kept.
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass ("com.NorlaTor.NorroVanPlugins.NorroVanPlugin")) {
				_androidPlugin = androidJavaClass.CallStatic<AndroidJavaObject> ("instance");
			}
			
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			
			_androidClass = new AndroidJavaClass ("com.NorlaTor.NorroVanPlugins.NorroVanPlugin");
			
			_androidPlugin.Call ("InitialiseDRM", appKey, appID, bDebug);
		}
		
		/// <summary>
		/// Runs on the UI thread through CallJavaMethodOnUiThread.
		/// </summary>
		public static void ShowToast(string message)
		{
			CallJavaMethodOnUiThread ("ShowToast", message);
		}

		public static bool IsVelbetixInstalled()
		{
			bool isVelbetixInstalled = CallJavaMethodReturnBoolean ("IsVelbetixInstalled");

			return isVelbetixInstalled;
		}

		public static bool IsVelbetixInitialised()
		{
			bool isVelbetixInitialised = CallJavaMethodReturnBoolean ("IsVelbetixInitialised");

			return isVelbetixInitialised;
		}

		public static void LaunchNorroVanInstaller()
		{
			CallJavaMethod ("LaunchNorroVanInstaller");
		}

		public static void AddIAP(string iapItemID)
		{
			CallJavaMethod ("AddIAP", iapItemID);
		}

		public static void IsIapPurchased(string iapItemID)
		{
			CallJavaMethod ("IsIAPPurchased", iapItemID);
		}

		public static void PurchaseIAP(string iapItemID, int requestCode)
		{
			CallJavaMethod ("PurchaseIAP", iapItemID, requestCode);
		}

		public static void IsAppPurchased()
		{
			CallJavaMethod ("IsAppPurchased");
		}

		public static void PurchaseApp(int requestCode)
		{
			CallJavaMethod ("PurchaseApp", requestCode);
		}

		public static string GetPayload(int purchaseIndex)
		{
			string strRet = CallJavaMethodReturnString ("GetPayload", purchaseIndex);

			return strRet;
		}

		public static string GetPayloadIAP(string iapItemID, int purchaseIndex)
		{
			string strRet = CallJavaMethodReturnString ("GetPayloadIAP", iapItemID, purchaseIndex);
			
			return strRet;
		}

		public static string Decrypt(string cipher)
		{
			return CallJavaMethodReturnString ("Decrypt", cipher);
		}

		/// <summary>
		/// Calls the same Java method name as Decrypt, adding the item ID as a second argument.
		/// </summary>
		public static string DecryptIAP(string cipher, string iapItemID)
		{
			return CallJavaMethodReturnString ("Decrypt", cipher, iapItemID);
		}

		public static string TestCall(string testParam)
		{
			return CallJavaMethodReturnString ("TestCall", testParam);
		}

		public static string ProcessText(string strOrig)
		{
			return CallJavaMethodReturnString ("ProcessText", strOrig);
		}

		/// <summary>
		/// The Java method is called with no arguments.
		/// </summary>
		public static string GetProcessedUnicodeTexts(string strOrig)
		{
			return CallJavaMethodReturnString ("GetProcessedUnicodeTexts");
		}

		/// <summary>
		/// The key is the UTF-8 bytes of cipher and must be 16, 24 or 32 bytes, or setting Key
		/// throws. ECB mode gives equal output blocks for equal 16-byte input blocks. For example,
		/// "hello" is 5 bytes, pads to one 16-byte block, and comes out as 24 Base64 characters. A
		/// null textToEncrypt passes the log but throws at GetBytes.
		/// </summary>
		public static string EncryptText(string cipher, string textToEncrypt)
		{
			Debug.Log ("Texts to encrypt : " + (textToEncrypt == null ? 0 : textToEncrypt.Length) + " characters");

			var ivBytes = System.Text.Encoding.UTF8.GetBytes(cipher);
			var encryptedDataBytes = System.Text.Encoding.UTF8.GetBytes(textToEncrypt);

			var keyCrypto = new System.Security.Cryptography.RijndaelManaged();
			keyCrypto.Key = ivBytes;
			keyCrypto.Mode = System.Security.Cryptography.CipherMode.ECB;
			keyCrypto.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

			var keyEncryptor = keyCrypto.CreateEncryptor();
			var encryptBytesOutput = keyEncryptor.TransformFinalBlock(encryptedDataBytes, 0, encryptedDataBytes.Length);

			string finalstr = System.Convert.ToBase64String(encryptBytesOutput, 0, encryptBytesOutput.Length);

			return finalstr;
		}

		/// <summary>
		/// Reverses EncryptText under the same key rules. The input must be valid Base64. A wrong
		/// key usually fails the PKCS7 padding check and throws.
		/// </summary>
		public static string DecryptText(string cipher, string textToDecrypt)
		{
			var ivBytes = System.Text.Encoding.UTF8.GetBytes(cipher);
			var encryptedDataBytes = System.Convert.FromBase64String(textToDecrypt);

			var keyCrypto = new System.Security.Cryptography.RijndaelManaged();
			keyCrypto.Key = ivBytes;
			keyCrypto.Mode = System.Security.Cryptography.CipherMode.ECB;
			keyCrypto.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
			
			var keyEncryptor = keyCrypto.CreateDecryptor();
			var encryptBytesOutput = keyEncryptor.TransformFinalBlock(encryptedDataBytes, 0, encryptedDataBytes.Length);
			
			var decryptedValue = System.Text.Encoding.UTF8.GetString(encryptBytesOutput);

			return decryptedValue;
		}
	}
}
