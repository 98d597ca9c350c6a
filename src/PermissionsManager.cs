/*
 * Scene singleton that checks and requests Android runtime permissions through PR_NativeWrapper
 * and reacts to the results. CheckForPermissions, on Android only, requests READ_PHONE_STATE plus
 * a set of SMS and phone permissions chosen by the network country, asking only for those whose
 * status is CAN_REQUEST. The Can methods return true only when every permission they check is
 * granted; otherwise they start a request or open the app settings and return false, so callers
 * have to ask again after the user responds. Results arrive through
 * PR_Events.OnAndroidPermissionCallback, and any never-ask-again result leads to a message box
 * whose OK opens the settings.
 */
using AldaRex;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PermissionsManager : MonoBehaviour
{
  	
    /// <summary>
    /// Cache filled on first access to instance.
    /// </summary>
    private static PermissionsManager s_Instance = null;
 
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static PermissionsManager instance
    {

        // Searches the scene only while the cache is null; if nothing is found it logs and returns
        // null, and each later access searches again.
        get
        {
            if (s_Instance == null )
            {
                s_Instance = FindObjectOfType(typeof(PermissionsManager)) as PermissionsManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate an PermissionsManager object. \n You have to have exactly one PermissionsManager in the scene.");
            }
            return s_Instance;
        }
    }
   
    /// <summary>
    /// Raises the application quit event.
    /// </summary>
    private void OnApplicationQuit () 
    {
        // Clears the cache so that the next access searches the scene again.
        s_Instance = null;    
    }

    public void CheckForPermissions()
    {
        // Only this method has a platform guard; the Can methods call the native wrapper on any
        // platform.
        if (Application.platform != RuntimePlatform.Android)
            return;


        List<string> requestItems = new List<string>();
        AndroidPermissions.StatusResponse statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.READ_PHONE_STATE);

        // A status that is not granted and not CAN_REQUEST, such as PROVIDE_RATIONALE, is logged
        // here but not requested.
        if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {
            Debug.Log("Requesting a new permission request since it's not granted yet : READ_PHONE_STATE");

            if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
            {
                requestItems.Add(AndroidPermissions.Permissions.READ_PHONE_STATE);
            }
        }



        // Dont request these things in Myanmar
        string simCountryISO = PR_NativeWrapper.NetworkCountryISO;
        // Exact lowercase comparison: any other value, including an empty one, takes this first
        // branch.
        if (simCountryISO != "mm")
        {
            statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.BILLING);

            if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
            {
                Debug.Log("Requesting a new permission request since it's not granted yet : BILLING");

                if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                {
                    requestItems.Add(AndroidPermissions.Permissions.READ_SMS);
                }
            }
        }
        else
        {

            // In this branch RECEIVE_SMS and CALL_PHONE are checked independently, so either one,
            // both or neither may be requested.
            statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.RECEIVE_SMS);

            if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
            {
                Debug.Log("Requesting a new permission request since it's not granted yet : RECEIVE_SMS");

                if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                {
                    requestItems.Add(AndroidPermissions.Permissions.RECEIVE_SMS);
                }
            }


            statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.CALL_PHONE);

            if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
            {
                Debug.Log("Requesting a new permission request since it's not granted yet : RECEIVE_SMS");

                if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                {
                    requestItems.Add(AndroidPermissions.Permissions.CALL_PHONE);
                }
            }
        }

        // Everything collected goes out in one native request; with nothing to ask, no call is
        // made.
        if (requestItems.Count > 0)
        {
            PR_NativeWrapper.RequestPermissions(requestItems.ToArray());
        }
    }

    /// <summary>
    /// Returns true only when already granted. CAN_REQUEST starts a request and returns false; any
    /// other status opens the app settings at once and returns false.
    /// </summary>
    public bool CanReadPhoneState()
    {
        List<string> requestItems = new List<string>();
        AndroidPermissions.StatusResponse statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.READ_PHONE_STATE);
        if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {

            if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
            {
                requestItems.Add(AndroidPermissions.Permissions.READ_PHONE_STATE);
            }
            else
            {
                PR_NativeWrapper.GotoAppSettings();
                return false;
            }
        }


        if (requestItems.Count > 0)
        {
            PR_NativeWrapper.RequestPermissions(requestItems.ToArray());
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Checks RECEIVE_SMS and CALL_PHONE, and one call can both request and open the settings: with
    /// RECEIVE_SMS at CAN_REQUEST and CALL_PHONE at PROVIDE_RATIONALE it requests RECEIVE_SMS,
    /// opens the settings and returns false.
    /// </summary>
    public bool CanReadSMS()
    {
       
        List<string> requestItems = new List<string>();
        bool showSettings = false;
        AndroidPermissions.StatusResponse statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.RECEIVE_SMS);

        if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {
            if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
            {
                requestItems.Add(AndroidPermissions.Permissions.RECEIVE_SMS);
            }
            else
            {
                showSettings = true;
            }
        }

        statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.CALL_PHONE);
        if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {
            if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
            {
                requestItems.Add(AndroidPermissions.Permissions.CALL_PHONE);
            }
            else
            {
                showSettings = true;
            }
        }

        if (requestItems.Count > 0 || showSettings)
        {
            if (requestItems.Count > 0)
                PR_NativeWrapper.RequestPermissions(requestItems.ToArray());
            if (showSettings)
            {
                PR_NativeWrapper.GotoAppSettings();
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The same request-or-settings pattern as CanReadSMS, for CALL_PHONE alone.
    /// </summary>
    public bool CanCallPhone()
    {
        List<string> requestItems = new List<string>();
        bool showSettings = false;

        AndroidPermissions.StatusResponse statusRes = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus(AndroidPermissions.Permissions.CALL_PHONE);
        if (statusRes != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {
            Debug.Log("Check Permission for CALL_PHONE!");
            if (statusRes == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
            {
                requestItems.Add(AndroidPermissions.Permissions.CALL_PHONE);
            }
            else
            {
                showSettings = true;
            }
        }

        if (requestItems.Count > 0 || showSettings)
        {
            if (requestItems.Count > 0)
                PR_NativeWrapper.RequestPermissions(requestItems.ToArray());
            if (showSettings)
            {
                PR_NativeWrapper.GotoAppSettings();
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Receives permission results only while enabled.
    /// </summary>
    private void OnEnable()
    {
        PR_Events.OnAndroidPermissionCallback += OnAndroidPermissionCallback;
    }

    private void OnDisable()
    {
        PR_Events.OnAndroidPermissionCallback -= OnAndroidPermissionCallback;
    }

    /// <summary>
    /// Logs one line per result; an empty list logs only the header and shows no message box.
    /// </summary>
    private void OnAndroidPermissionCallback(List<AndroidPermissionRequestResult> requestResult)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Results for premission request:");
        var sendToSettings = false;
        foreach (var result in requestResult)
        {
            stringBuilder.Append("\nPermission: " + result.Permission);
            stringBuilder.Append(string.Format(", Result: {0} ({1})", result.Status.ToString(), result.RawStatus));
            stringBuilder.Append(", CanNotAskAgain: " + result.NeverAskAgain);
            if (result.NeverAskAgain)
            {
                sendToSettings = true;
            }
        }

        Debug.Log(stringBuilder.ToString());

        if (sendToSettings)
        {
            // The code 7 passed here is the one onMessageBoxOKClicked checks before opening the
            // settings.
            UI_MessageBox.instance.Show(this.gameObject, "ID_Warning!", "ID_NeedSMSPermission", MessageBoxType.OK_CANCEL, 7, true);
        }
    }

    void onMessageBoxOKClicked(int returnedCode)
    {
        // Other return codes are ignored.
        if (returnedCode == 7)
        {
            PR_NativeWrapper.GotoAppSettings();
        }
    }
}
