/// <summary>
/// Defines the types used for Android permission requests: a serializable record for each
/// permission's result, the status codes the native layer reports, and string constants for
/// permission and permission-group names. AndroidPermissionRequestResult stores the native status
/// as a raw int and exposes it as NativeAndroidPermissionStatus through a cast. StatusResponse is
/// the enum that PermissionsManager casts the result of PR_NativeWrapper.GetPermissionStatus into,
/// to decide whether to request a permission, skip it or open the app settings.
/// </summary>
[System.Serializable]
public class AndroidPermissionRequestResult
{
    public string Permission;
    public int RawStatus;

    public AldaRex.AndroidPermissions.NativeAndroidPermissionStatus Status
    {
        get
        {
            // The cast is unchecked, so a RawStatus other than 0 or -1 becomes an unnamed enum
            // value, and its ToString then prints the bare number.
            return (AldaRex.AndroidPermissions.NativeAndroidPermissionStatus)RawStatus;
        }
    }

    /// <summary>
    /// When any result in one callback has this set, PermissionsManager shows a message box that
    /// can take the user to the app settings.
    /// </summary>
    public bool NeverAskAgain { get; set; }
}

namespace AldaRex
{
    public class AndroidPermissions
    {
        /// <summary>
        /// Only PERMISSION_RESPONSE_CAN_REQUEST makes PermissionsManager request a permission; any
        /// other value that is not granted is either skipped or sent to the app settings, depending
        /// on the method.
        /// </summary>
        public enum StatusResponse
        {
            PLATFORM_NOT_SUPPORTED = -1,
            PERMISSION_RESPONSE_GRANTED = 0,
            PERMISSION_RESPONSE_PROVIDE_RATIONALE = 1,
            PERMISSION_RESPONSE_CAN_REQUEST = 2
        }

        public enum NativeAndroidPermissionStatus
        {
            /// <summary>
            /// These mirror the Android PackageManager constants, so the raw int from the native
            /// side can be cast straight to this enum.
            /// </summary>
            PERMISSION_GRANTED = 0,      /* PackageManager.PERMISSION_GRANTED */
            PERMISSION_DENIED = -1,      /* PackageManager.PERMISSION_DENIED */
        }

        public class Permissions
        {
            public const string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
            public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string READ_CONTACTS = "android.permission.READ_CONTACTS";
            public const string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";
            public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
            public const string ACCESS_NETWORK_STATE = "android.permission.ACCESS_NETWORK_STATE";
            public const string ACCESS_WIFI_STATE = "android.permission.ACCESS_WIFI_STATE";
            public const string CAMERA = "android.permission.CAMERA";
            public const string BILLING = "com.android.vending.BILLING";
            public const string GET_TASKS = "android.permission.GET_TASKS";
            public const string INTERNET = "android.permission.INTERNET";
            public const string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";
            public const string CALL_PHONE = "android.permission.CALL_PHONE";
            public const string SEND_SMS = "android.permission.SEND_SMS";
            public const string READ_SMS = "android.permission.READ_SMS";
            public const string RECEIVE_SMS = "android.permission.RECEIVE_SMS";
        }

        public class PermissionGroups
        {
            public const string CALENDAR = "android.permission-group.CALENDAR";
            public const string CAMERA = "android.permission-group.CAMERA";
            public const string CONTACTS = "android.permission-group.CONTACTS";
            public const string LOCATION = "android.permission-group.LOCATION";
            public const string MICROPHONE = "android.permission-group.MICROPHONE";
            public const string PHONE = "android.permission-group.PHONE";
            public const string SENSORS = "android.permission-group.SENSORS";
            public const string SMS = "android.permission-group.SMS";
            public const string STORAGE = "android.permission-group.STORAGE";
        }
    }
}
