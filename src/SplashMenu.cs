/*
 * Starts the first real scene. Awake sets up the payment table, the native wrapper and the payment
 * plug-in from the fields below. Start checks Android permissions and clears saved profile data
 * when no life start time is stored. The Menu scene then loads in the background while the
 * progress bar follows it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using AldaRex;

public class SplashMenu : Menu
{
	public UI_ProgressBar progressBar;

	/// <summary>
	/// These values go unchanged to the payment initialiser in Awake.
	/// </summary>
	private string codaEnvironment 	= "Production";
	private string codaAPIKey		= "YOUR_CODA_API_KEY";
	private string codaCountry		= "Myanmar";
	private string codaCurrency		= "mmk";
	private short codaCountryCode	= 104;
	private short codaCurrencyCode	= 104;
	
	private void Awake()
	{
		PR_IAPManager.AssignCODATable();
		PR_NativeWrapper.Initialise ("show", "Show");
		PR_NativeWrapper.InitialiseCODAPayment(codaAPIKey, codaEnvironment, codaCountry, codaCurrency, codaCountryCode, codaCurrencyCode);
	}
	
	// Use this for initialization
	void Start ()
	{
		CheckPermissions();
		
		if (PlayerProfile.LifeStartTime == string.Empty)
		{
			PlayerProfile.ClearSavedData();
		}
		StartCoroutine (loadAsync ("Menu"));
	}
	
	IEnumerator loadAsync (string levelName)
	{	
		// Async load scene
		AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
		
		// Yielding a bool waits one frame, and the load progress is pushed to the bar each frame
		// until the scene is ready.
		while (!operation.isDone)
		{
			yield return operation.isDone;
			progressBar.SetAmount (operation.progress);
		}
		Debug.Log ("load done");
	}
	
	void CheckPermissions()
	{
		// CALL_PHONE is only checked once READ_PHONE_STATE is granted, so a first run asks for at
		// most one of the two; a request goes out only when the status says one can be made.
		AndroidPermissions.StatusResponse permStatus =
			(AndroidPermissions.StatusResponse) PR_NativeWrapper.GetPermissionStatus("android.permission.READ_PHONE_STATE");

		if (permStatus != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
		{
			Debug.Log ("Requesting a new permission request since it's not granted yet : READ_PHONE_STATE");
			if(permStatus == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
				PR_NativeWrapper.RequestPermission("android.permission.READ_PHONE_STATE");
		}
		else
		{
			Debug.Log ("READ_PHONE_STATE permission already granted!");
			
			permStatus = (AndroidPermissions.StatusResponse)
				PR_NativeWrapper.GetPermissionStatus("android.permission.CALL_PHONE");
			if (permStatus != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
			{
				Debug.Log ("Requesting a new permission request since it's not granted yet : CALL_PHONE");
				if(permStatus == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
					PR_NativeWrapper.RequestPermission("android.permission.CALL_PHONE");
			}
			else
			{
				Debug.Log ("CALL_PHONE permission already granted!");
			}
		}
		
		permStatus = (AndroidPermissions.StatusResponse)
			PR_NativeWrapper.GetPermissionStatus("com.android.vending.BILLING");

		// The billing permission is never requested when the network country ISO is "mm".
		string networkCountry = PR_NativeWrapper.NetworkCountryISO;
		
		if (networkCountry != "mm")
		{
			if (permStatus != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
			{
				Debug.Log ("Requesting a new permission request since it's not granted yet : BILLING");
				if(permStatus == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
					PR_NativeWrapper.RequestPermission("com.android.vending.BILLING");
			}
			else
			{
				Debug.Log ("BILLING permission already granted!");
			}
		}
	}
}
