/*************************************************************
 * Native Wrapper class is use to wrap mono platform specific APIs
 * and applications that interact with dashboards/services
 * *************************************************************/

using UnityEngine;
using System.Collections;
using System;
using System.Text;

namespace AldaRex
{
    /// <summary>
    /// Static facade over a native Android plugin. Most members forward a call by name to the
    /// plugin object fetched in Initialise. The private CallJavaMethod helpers skip JNI off Android
    /// and return fixed fallbacks there: nothing, false, 0, 1, "1.0", or a caller-supplied default.
    /// </summary>
    public class PR_NativeWrapper
    {
        /// <summary>
        /// Plugin singleton reference, set only by Initialise on Android. Every direct Call on it
        /// needs Initialise to have run first.
        /// </summary>
        private static AndroidJavaObject _androidPlugin;
        /// <summary>
        /// The UnityPlayer's current activity, captured during Initialise.
        /// </summary>
        private static AndroidJavaObject activity;
        /// <summary>
        /// Stored by Initialise and passed to the plugin's own Initialise together with appTitle.
        /// </summary>
        public static string gcmProjectID = string.Empty;
        public static string appTitle = string.Empty;
        public PR_NativeWrapper()
        {

        }

        //--------------------------------------------------------------//
        // Initialisation

        public static void Initialise(string myGCMProjectID, string myAppTitle)
        {

            // Off Android nothing is set up and _androidPlugin stays null. The helpers below check
            // the platform again instead of the field, so on other platforms they return
            // fallbacks.
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            // Get class and reference to aldarex plugins
            using (AndroidJavaClass jc = new AndroidJavaClass("com.NorlaTor.AldaRex.AldaRex"))
            {
                // The Java class's static "instance" method returns the plugin object. The using
                // statement disposes only the class handle, and the returned object is kept in
                // _androidPlugin.
                _androidPlugin = jc.CallStatic<AndroidJavaObject>("instance");
            }
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (_androidPlugin != null)
            {
                Debug.Log("Successfully get the instance of AldaRex Android API");
            }

            // Stored before the native call, so the static fields match what the plugin receives.
            gcmProjectID = myGCMProjectID;
            appTitle = myAppTitle;

            // Initialise AldaRex AndroidPlugins (Instance Methods)
            Debug.Log("Initialised aldarex plugins");
            // This must come after the plugin reference is fetched above, since the call is made
            // on that object.
            _androidPlugin.Call("Initialise", gcmProjectID, appTitle);

        }

        //--------------------------------------------------------------//
        // Test Functions

        public static string ReturnString()
        {
            // The test helpers have no platform check, so they reach JNI directly and need
            // Android. ReturnString and ReturnInt call static Java methods on the class.
            AndroidJavaClass jc = new AndroidJavaClass("com.NorlaTor.JoyMartSocial.TestPlugins");
            return jc.CallStatic<string>("ReturnString");
        }

        public static int ReturnInt()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.NorlaTor.JoyMartSocial.TestPlugins");
            return jc.CallStatic<int>("ReturnInt");
        }

        public static string ReturnInstanceString()
        {
            // Instance methods are called on a new TestPlugins object; Call on an AndroidJavaClass
            // would look them up on the class object itself.
            AndroidJavaObject jo = new AndroidJavaObject("com.NorlaTor.JoyMartSocial.TestPlugins");
            return jo.Call<string>("ReturnInstanceString");
        }

        /// <summary>
        /// The instance variant constructs a fresh TestPlugins object on each call.
        /// </summary>
        public static int ReturnInstanceInt()
        {
            AndroidJavaObject jo = new AndroidJavaObject("com.NorlaTor.JoyMartSocial.TestPlugins");
            return jo.Call<int>("ReturnInstanceInt");
        }

        //--------------------------------------------------------------//
        // CODA PAYMENT

        public static void InitialiseCODAPayment(string apiKey, string environment, string country, string currency, short countryCode, short currencyCode)
        {
            // This checks the plugin field rather than the platform. Off Android, or before
            // Initialise, the field is null, so the method only logs and returns.
            if (_androidPlugin == null)
            {
                Debug.Log("Need to initialise main plugins first before initialising payment");
                return;
            }

            Debug.Log("Initialising CODA payment!");
            // countryCode and currencyCode are C# shorts, so they go to Java as short arguments.
            _androidPlugin.Call("InitialiseCODAPayment", apiKey, environment, country, currency, countryCode, currencyCode);
        }

        //--------------------------------------------------------------//
        // Utils
        public static void ShowDashboard(string key, string value)
        {
            // Routed through the two-string overload of CallJavaMethod, so this is a no-op off
            // Android.
            CallJavaMethod("ShowDashboard", key, value);
        }

        /// <summary>
        /// Share has no platform check, so it needs Android. It works without Initialise because it
        /// builds its own JNI objects.
        /// </summary>
        public static void Share(string body, string subject, string url, string[] filePaths, string mimeType, bool chooser, string chooserText)
        {
            // Builds an ACTION_SEND intent, or ACTION_SEND_MULTIPLE for a list of files. Every
            // returned Java reference is disposed straight away to release its JNI local reference.
            using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
            {
                using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent"))
                {
                    using (intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"))) { }
                    using (intentObject.Call<AndroidJavaObject>("setType", mimeType)) { }
                    using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject)) { }
                    using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body)) { }

                    // A non-empty url takes precedence and is attached as a single EXTRA_STREAM,
                    // leaving filePaths ignored. With no url and no paths, only the subject and
                    // text are shared.
                    if (!string.IsNullOrEmpty(url))
                    {
                        using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
                        {
                            using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url))
                            {
                                using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject)) { }
                            }
                        }
                    }
                    else if (filePaths != null)
                    {
                        using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
                        {
                            using (AndroidJavaObject fileArray = new AndroidJavaObject("java.util.ArrayList"))
                            {
                                for (int i = 0; i < filePaths.Length; i++)
                                {
                                    using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePaths[i]))
                                    {
                                        // Call<bool> is used because java.util.ArrayList.add
                                        // returns a boolean.
                                        fileArray.Call<bool>("add", uriObject);
                                    }
                                }
                                // setAction overwrites the ACTION_SEND set earlier, so a file list
                                // is sent as ACTION_SEND_MULTIPLE with the ArrayList as a
                                // parcelable extra.
                                using (intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND_MULTIPLE"))) { }
                                using (intentObject.Call<AndroidJavaObject>("putParcelableArrayListExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileArray)) { }
                            }
                        }
                    }

                    using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject curActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // With chooser set, the intent is wrapped by Intent.createChooser
                            // using chooserText as its title. Otherwise it is started directly.
                            if (chooser)
                            {
                                AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserText);
                                curActivity.Call("startActivity", jChooser);
                            }
                            else
                            {
                                curActivity.Call("startActivity", intentObject);
                            }
                        }
                    }
                }
            }
        }

        //--------------------------------------------------------------//
        // CODA
        public static void PayWithCODA(string orderId, string itemCode, string itemName, double price)
        {
            // Uses the five-argument helper, so price reaches Java as a double and nothing happens
            // off Android.
            CallJavaMethod("PayWithCODA", orderId, itemCode, itemName, price);
        }

        public static bool IsDeviceRooted()
        {
            // Returns false off Android.
            return CallJavaMethodBoolean("isDeviceRooted");
        }

        public static bool IsAppInstalled(string bundleID)
        {
            // Returns false off Android, so any installed check there always reports not
            // installed.
            return CallJavaMethodBooleanWithParams("IsAppInstalled", bundleID);
        }

        public static void LaunchApplication(string bundleID)
        {
            CallJavaMethod("LaunchApplication", bundleID);
        }

        public static string GetCurAppVersion()
        {
            // Off Android the version comes from PR_Config. On Android the bundle ID is first read
            // from the plugin through BundleID and then passed back to ask for that package's
            // version.
            if (Application.platform != RuntimePlatform.Android)
            {
                return PR_Config.instance.curVersion;
            }
            // The "1.0" start value is always overwritten on Android by the plugin's result.
            string ver = "1.0";

            string bundleID = BundleID;
            ver = CallJavaMethodStringWithParams("GetCurAppVersion", bundleID);
            return ver;

        }

        public static double GetCurAppBundleVersion()
        {
            // Off Android the configured curBundleVersion is returned. On Android the plugin's
            // version code is read directly as a double, with no platform-checked helper.
            if (Application.platform != RuntimePlatform.Android)
            {
                return PR_Config.instance.curBundleVersion;
            }
            double ver = 1;

            string bundleID = BundleID;
            ver = _androidPlugin.Call <double>("GetCurAppVersionCode", bundleID);
            return ver;

        }

        public static string GetLaunchedURL()
        {
            // string.Empty as default means both the non-Android case and an empty native result
            // give "".
            return CallJavaMethodString("GetLaunchedURL", string.Empty);
        }

        public static string GetPhoneNum()
        {
            return CallJavaMethodString("GetPhoneNum", string.Empty);
        }
        public static string GetDeviceID()
        {
            return CallJavaMethodString("GetDeviceID", string.Empty);
        }
        public static string GetIMEI()
        {
            return CallJavaMethodString("GetIMEI", string.Empty);
        }
        public static string GetSimSerial()
        {
            return CallJavaMethodString("GetSimSerial", string.Empty);
        }
        public static string GetNetworkCountryISO()
        {
            // The configured locale is the fallback, used both off Android and when the plugin
            // returns an empty string. Example: in the editor with locale "mm", PR_AdsManager
            // takes its "mm" branches.
            return CallJavaMethodString("GetNetworkCountryISO", PR_Config.instance.locale);
        }
        public static string GetSimCountryISO()
        {
            return CallJavaMethodString("GetSimCountryISO", PR_Config.instance.locale);
        }
        public static string GetSoftwareVersion()
        {
            return CallJavaMethodString("GetSoftwareVersion", string.Empty);
        }
        public static string GetPhoneType()
        {
            return CallJavaMethodString("GetPhoneType", string.Empty);
        }

        //--------------------------------------------------------------//
        // Utils Properties
        // Note: Changed to Android Function

        public static string PhoneNum
        {
            get
            {
                return CallJavaMethodString("GetPhoneNum", string.Empty);
            }
        }

        public static string DeviceID
        {
            get
            {
                // Unlike GetDeviceID, this property falls back to PR_Config's simulatedDeviceID
                // instead of an empty string.
                return CallJavaMethodString("GetDeviceID", PR_Config.instance.simulatedDeviceID);
            }
        }

        public static string IMEI
        {
            get
            {
                return CallJavaMethodString("GetIMEI", string.Empty);
            }
        }

        public static string SimSerial
        {
            get
            {
                return CallJavaMethodString("GetSimSerial", string.Empty);
            }
        }

        public static string BundleID
        {
            get
            {
                // Off Android, or when the plugin returns an empty string, the bundle ID reads as
                // "1.0".
                return CallJavaMethodString("GetCurAppBundleID", "1.0");
            }
        }

        public static string NetworkCountryISO
        {
            get
            {
                return CallJavaMethodString("GetNetworkCountryISO", PR_Config.instance.locale);
            }
        }
        public static string SimCountryISO
        {
            get
            {
                return CallJavaMethodString("GetSimCountryISO", PR_Config.instance.locale);
            }
        }
        public static string SoftwareVersion
        {
            get
            {
                return CallJavaMethodString("GetSoftwareVersion", string.Empty);
            }
        }
        public static string PhoneType
        {
            get
            {
                return CallJavaMethodString("GetPhoneType", string.Empty);
            }
        }

        //--------------------------------------------------------------//
        // Android Permission Checker

        public static int GetPermissionStatus(string permission)
        {
            // Returns 0 off Android; otherwise returns the plugin's integer for the permission
            // name.
            return CallJavaMethodIntegerWithParams("GetPermissionStatus", permission);
        }

        public static int CheckSelfPermission
        {
            get
            {
                // Returns 0 off Android.
                return CallJavaMethodInteger("CheckSelfPermission");
            }
        }

        /// <summary>
        /// Joins the names with commas and no trailing separator before a single native call. For
        /// example, {"A", "B", "C"} becomes "A,B,C", and an empty array sends "".
        /// </summary>
        public static int RequestPermissions(string[] permissions) //as csv
        {
            StringBuilder csvString = new StringBuilder();
            int index = 0;
            foreach (string value in permissions)
            {
                // The first element is appended bare, and each later one is prefixed with a comma.
                if (index == 0)
                {
                    csvString.Append(value);
                }
                else
                {
                    csvString.Append("," + value);
                }
                index++;

            }
            return CallJavaMethodInteger("RequestPermissions", csvString.ToString());
        }

        public static int RequestPermission(string permission)
        {
            // Goes through the same single-string integer helper as RequestPermissions, but names
            // a different Java method. Returns 0 off Android.
            return CallJavaMethodInteger("RequestPermission", permission);
        }

        public static bool ShouldShowRequestPermissionRationale(string permission)
        {
            // Returns false off Android.
            return CallJavaMethodBoolean("ShouldShowRequestPermissionRationale", permission);
        }

        public static void GotoAppSettings()
        {
            // Uses the no-argument overload, so this is a no-op off Android.
            CallJavaMethod("GotoAppSettings");
        }


        //--------------------------------------------------------------//
        // Call Function

        public static void CallPhone(string phNo, bool forceDial = true)
        {
            // forceDial defaults to true and is passed as a Java boolean through the
            // string-plus-bool overload.
            CallJavaMethod("CallPhone", phNo, forceDial);
        }

        //--------------------------------------------------------------//
        // SMS Function

        public static void SendSMS(string receiverNo, string message)
        {
            // This two-argument form is platform-checked, unlike the one-argument SendSMS and
            // SendSMSDirect below.
            CallJavaMethod("SendSMS", receiverNo, message);
        }

        public static void SendSMS(string message)
        {
            // The other SMS and the e-mail calls use the plugin directly, with no platform check,
            // so they need Android and a prior Initialise.
            _androidPlugin.Call("SendSMS", message);
        }

        public static void SendSMSDirect(string receiverNo, string message)
        {
            _androidPlugin.Call("SendSMSDirect", receiverNo, message);
        }
        //--------------------------------------------------------------//
        // Email Function

        public static void ComposeEmail(string emailAddress, string subject = "Greetings")
        {
            _androidPlugin.Call("ComposeEmail", emailAddress, subject);
        }

        //--------------------------------------------------------------//
        // Private Functions

        private static void CallJavaMethod(string methodName, string params1)
        {
            // Each void helper returns without touching JNI off Android. On Android it forwards
            // its arguments to the plugin method of that name, and the Java signature is matched
            // from the argument types, so the overload chosen decides the types Java sees.
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            _androidPlugin.Call(methodName, params1);
        }

        private static void CallJavaMethod(string methodName, string params1, string params2)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            _androidPlugin.Call(methodName, params1, params2);
        }

        private static void CallJavaMethod(string methodName, string params1, bool params2)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            _androidPlugin.Call(methodName, params1, params2);
        }

        private static void CallJavaMethod(string methodName, string params1, string params2, string params3, double params4)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            _androidPlugin.Call(methodName, params1, params2, params3, params4);
        }

        private static void CallJavaMethod(string methodName, string[] params1)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            // Logged before the call, so the message appears even if the native call then throws.
            Debug.Log("Trying to call with string array : " + methodName);
            _androidPlugin.Call(methodName, params1);
        }

        private static void CallJavaMethod(string methodName)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            _androidPlugin.Call(methodName);
        }

        /// <summary>
        /// The Java method is invoked with no arguments. defaultReturn is used only off Android or
        /// when the result equals string.Empty.
        /// </summary>
        private static string CallJavaMethodString(string methodName, string defaultReturn = "")
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return defaultReturn;
            }
            string ret = string.Empty;
            ret = _androidPlugin.Call<string>(methodName);
            // Example: if GetNetworkCountryISO returns "" and the locale is "en", the caller gets
            // "en".
            if (ret == string.Empty)
            {
                ret = defaultReturn;
            }
            return ret;

        }

        /// <summary>
        /// Boolean helpers return false off Android, so native-only checks read as negative there.
        /// </summary>
        private static bool CallJavaMethodBoolean(string methodName)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return false;
            }
            bool ret = false;
            ret = _androidPlugin.Call<bool>(methodName);
            return ret;
        }

        private static bool CallJavaMethodBoolean(string methodName, string params1)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return false;
            }
            bool ret = false;
            ret = _androidPlugin.Call<bool>(methodName, params1);
            return ret;
        }


        /// <summary>
        /// Behaves the same as the two-argument CallJavaMethodBoolean: false off Android, and
        /// otherwise the plugin's boolean for one string argument.
        /// </summary>
        private static bool CallJavaMethodBooleanWithParams(string methodName, string params1)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return false;
            }
            bool ret = false;
            ret = _androidPlugin.Call<bool>(methodName, params1);
            return ret;
        }

        /// <summary>
        /// Integer helpers return 0 off Android.
        /// </summary>
        private static int CallJavaMethodInteger(string methodName)
        {

            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            int ret = 0;
            ret = _androidPlugin.Call<int>(methodName);
            return ret;
        }

        private static int CallJavaMethodObjects(string methodName, object[] objs)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            int ret = 0;
            // An object[] passed to Call's params parameter is used as the argument array itself,
            // so each element becomes a separate Java argument.
            ret = _androidPlugin.Call<int>(methodName, objs);
            return ret;
        }

        private static int CallJavaMethodInteger(string methodName, string params1)
        {

            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            int ret = 0;
            ret = _androidPlugin.Call<int>(methodName, params1);
            return ret;
        }

        private static int CallJavaMethodInteger(string methodName, string[] params1)
        {

            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            int ret = 0;
            // Logged before the native call, as in the string-array CallJavaMethod overload.
            Debug.Log("Trying to call with int/string array : " + methodName);
            ret = _androidPlugin.Call<int>(methodName, params1);
            return ret;
        }

        private static int CallJavaMethodIntegerWithParams(string methodName, string params1)
        {

            if (Application.platform != RuntimePlatform.Android)
            {
                return 0;
            }
            int ret = 0;
            ret = _androidPlugin.Call<int>(methodName, params1);
            return ret;
        }
        private static double CallJavaMethodDoubleWithParams(string methodName, string params1)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                // Off Android this returns 1, not 0; the 0 start value below is always replaced by
                // the plugin's result on Android.
                return 1;
            }
            double ret = 0;
            ret = _androidPlugin.Call<double>(methodName, params1);
            return ret;
        }

        private static string CallJavaMethodStringWithParams(string methodName, string params1)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                // Off Android this returns "1.0". On Android the plugin's string is returned as
                // is, with no empty-string substitution, unlike CallJavaMethodString.
                return "1.0";
            }
            string ret = "1.0";
            ret = _androidPlugin.Call<string>(methodName, params1);
            return ret;
        }
    }
}
