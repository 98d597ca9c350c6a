using UnityEngine;
using System.Runtime.InteropServices;
using NorroVan;


public class TestNorroVan : NorroVan.NorroVanObject {
	private static TestNorroVan s_Instance = null;
	/// <summary>
	/// Finds the scene instance on first use and caches it; logs and returns null when none exists,
	/// so callers of instance must cope with null.
	/// </summary>
	public static TestNorroVan instance {
		get {
			if( s_Instance == null ) {
				s_Instance = FindObjectOfType(typeof(TestNorroVan)) as TestNorroVan;
				if( s_Instance == null ) {
					Debug.Log("Could not locate an TestNorroVan object. \n You have to have exactly one TestNorroVan in the scene.");
				}
			}
			return s_Instance;
		}
	}

	private int balance;

	private bool isVelbetixInstalled;
	
	private bool isVelbetixInitialised;
	
	public UI_Button btnInitialise;
	public UI_Button btnCheckStore;
	public UI_Button btnLaunchStore;
	public UI_Button btnEncrypt;
	public UI_Button btnDecrypt;
	
	public UnityEngine.UI.InputField txtEncryption;
	public UnityEngine.UI.Text txtInitialiseStatus;
	public UnityEngine.UI.Text txtInstalledStatus;
	public UnityEngine.UI.Text txtEncryptionText;
	
	public GameObject messageBox;
	
	// you should put your App's UDID here.
	private string appUDID = "YOUR_APP_UDID";
	// This key is generated based on App UDID, bundle identifier and NorroVan SDK for Unity version.
	private string appKey = "YOUR_APP_KEY";
	// these item identifiers are defined in the developer dashboard by the Velbetix Publishers.
	private string iapItemID01 = "YOUR_IAP_ITEM_ID_01";
	private string iapItemID02 = "YOUR_IAP_ITEM_ID_02";
	private string iapItemID03 = "YOUR_IAP_ITEM_ID_03";
	private string iapItemID04 = "YOUR_IAP_ITEM_ID_04";
	private string iapItemID05 = "YOUR_IAP_ITEM_ID_05";

	void OnApplicationQuit()
	{
		// Dropping the cached reference makes the next lookup search the scene again instead of
		// returning a destroyed object.
		s_Instance = null;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Handlers are passed by name as strings, so renaming these methods means updating the
		// strings too.
		btnInitialise.AddEventListener(gameObject, "onInitialise", "onSelectionChanged");
		btnCheckStore.AddEventListener(gameObject, "onCheckStore", "onSelectionChanged");
		btnLaunchStore.AddEventListener(gameObject, "onLaunchStore", "onSelectionChanged");
		btnEncrypt.AddEventListener(gameObject, "onEncrypt", "onSelectionChanged");
		btnDecrypt.AddEventListener(gameObject, "onDecrypt", "onSelectionChanged");
				
		// The store buttons stay disabled until onInitialise confirms the DRM is initialised.
		btnCheckStore.SetInteractable(false);
		btnLaunchStore.SetInteractable(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Input.GetKeyDown(KeyCode.Escape) ) {
	    	Application.LoadLevel("Main");
	    }
	}
	
	public void CreateMessageBox(string strTitle, string strDesc)
	{
		messageBox.SetActive(true);
		txtEncryptionText.text = strTitle + " : " + strDesc;
	}
	
	void onInitialise()
	{
		// Please see here, http://dev.norrovan.com/documentation/ServerIntegration
		// You can obtain app key and udid from the Descriptions block of "Global App Management" page in developer site.
		// In the Unity3D, you don't need to enter packageName and UniqueID.
		NorroVanPlugin.InitialiseDRM(appKey, appUDID, false);
		
		// IAP items are registered only when initialisation succeeded; the button is then disabled
		// so registration cannot run twice.
		isVelbetixInitialised = NorroVanPlugin.IsVelbetixInitialised();
		if( isVelbetixInitialised == true ) {
			btnInitialise.SetInteractable(false);
			btnCheckStore.SetInteractable(true);
			btnLaunchStore.SetInteractable(true);
			NorroVanPlugin.AddIAP(iapItemID01);		// Regular Item
			NorroVanPlugin.AddIAP(iapItemID02);		// Consumable Item
			NorroVanPlugin.AddIAP(iapItemID03);		// Reward Item
			NorroVanPlugin.AddIAP(iapItemID04);		// Subscription Item
			NorroVanPlugin.AddIAP(iapItemID05);		// Rental Item
		}
		else
			Debug.Log("Something wrong while initialisation NorroVan plugins.");
		
		txtInitialiseStatus.text = "Initialisation status : " + isVelbetixInitialised;
	}
	
	void onEncrypt()
	{
		// You can get encryption key from the Descriptions block of Global App Management page in dev site.
		string enc = NorroVanPlugin.EncryptText("12345678901234567890123456789012", txtEncryption.text);
		// onDecrypt reads this same key, so Decrypt only has text to work on after Encrypt has
		// stored some; before that it gets the PlayerPrefs default.
		PlayerPrefs.SetString("TestEncryptionText", enc);
		instance.CreateMessageBox("Encrypted Text", enc);
	}
	
	/// <summary>
	/// Must use the same key string as onEncrypt, or the stored text will not decrypt.
	/// </summary>
	void onDecrypt()
	{
		// You can get encryption key from the Descriptions block of Global App Management page in dev site.
		string dec = NorroVanPlugin.DecryptText("12345678901234567890123456789012", PlayerPrefs.GetString("TestEncryptionText"));
		Debug.Log(PlayerPrefs.GetString("TestEncryptionText"));
		Debug.Log(dec);
		instance.CreateMessageBox("Decrypted Text", dec);
	}
	
	void onCheckStore()
	{
		isVelbetixInstalled = NorroVanPlugin.IsVelbetixInstalled();
		
		txtInstalledStatus.text = "Iinstalled status : " + isVelbetixInstalled;
	}
	
	void onLaunchStore()
	{
		isVelbetixInstalled = NorroVanPlugin.IsVelbetixInstalled();
		// The installer is launched only when the store is missing; otherwise only a log line is
		// written.
		if( false == isVelbetixInstalled ) {
			NorroVanPlugin.LaunchNorroVanInstaller();
		}
		else
			Debug.Log("Norrovan already installed in the system");
	}

    /// <summary>
    /// Shows the same toast for every event type and ignores strMessage.
    /// </summary>
    protected override void OnInitialisationEvent(NorroVan.NorroVanEventType type, string strMessage)
    {
		NorroVanPlugin.ShowToast("DRM not initialised yet. Please call init function first.");     
    }
}
