/*
 * Base for the plugin facade, holding static Java handles that NorroVanPlugin.InitialiseDRM fills
 * in. Every helper returns early off Android. Value helpers then return fixed fallbacks:
 * "default", "1.0", false, 1.0 or 1. On Android, the handles must be set before any call.
 */
using UnityEngine;

namespace NorroVan {
	public class NorroVanMain {
		/// <summary>
		/// The plugin instance serves instance calls, the class handle serves static calls, and the
		/// activity is used to reach the UI thread.
		/// </summary>
		protected static AndroidJavaObject _androidPlugin;
		protected static AndroidJavaClass _androidClass;
		
		protected static AndroidJavaObject activity;

		/// <summary>
		/// Calls through CallStatic&lt;string&gt; and discards the returned string.
		/// </summary>
		protected static void CallStaticJavaMethod(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return;
			}

			_androidClass.CallStatic<string> (methodName, args);
		}

		protected static string CallStaticJavaMethodReturnString(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return "default";
			}

			return _androidClass.CallStatic<string> (methodName, args);
		}

		/// <summary>
		/// Queues the call on the activity's UI thread and returns at once, so the plugin call runs
		/// after this method has returned.
		/// </summary>
		protected static void CallJavaMethodOnUiThread(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return;
			}

			activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>  {
				_androidPlugin.Call(methodName, args);
			}));
		}

		protected static void CallJavaMethod(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return;
			}

			_androidPlugin.Call (methodName, args);
		}

		/// <summary>
		/// The off-Android fallback is "1.0". On Android the initial local value is always replaced
		/// by the call's result.
		/// </summary>
		protected static string CallJavaMethodReturnString(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return "1.0";
			}

			string version = "1.0";

			version = _androidPlugin.Call<string> (methodName, args);
			
			return version;
		}

		protected static bool CallJavaMethodReturnBoolean(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return false;
			}

			bool isInstalled = false;

			isInstalled = _androidPlugin.Call<bool> (methodName, args);
			
			return isInstalled;
		}

		protected static double CallJavaMethodReturnDouble(string methodName, params object[] args) {

			if (Application.platform != RuntimePlatform.Android) {
				return 1.0;
			}

			double value = 0;
			
			value = _androidPlugin.Call<double> (methodName, args);
			
			return value;
		}

		protected static int CallJavaMethodReturnInt(string methodName, params object[] args) {
			
			if (Application.platform != RuntimePlatform.Android) {
				return 1;
			}
			
			int value = 0;
			
			value = _androidPlugin.Call<int> (methodName, args);
			
			return value;
		}
	}
}
