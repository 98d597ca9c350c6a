/*
 * Downloads three server configurations (game, IAP and global settings), keeps their JSON text in
 * the player profile, and parses that text into JObjects that the getter methods read. The
 * download runs on Awake, and only for a logged-in user; if the last full sync is under an hour
 * old, the cached profile strings are parsed instead. Each of the three callbacks stores its
 * payload when the response code is 200 and then calls CheckConfigurations. Once all three
 * callbacks have reported, CheckConfigurations reparses with force, stamps the update time and
 * broadcasts OnConfigurationsUpdated, but only if every one of them succeeded. Any failure clears
 * the timestamp, so the next attempt downloads again instead of trusting the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

using DG.Tweening;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ConfigurationsManager : MonoBehaviour
{
    #region Singleton Framework
    private static ConfigurationsManager s_Instance = null;
    /// <summary>
    /// Looks up the scene instance lazily on first access; if none exists it only logs and returns
    /// null, and never creates one.
    /// </summary>
    public static ConfigurationsManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ConfigurationsManager)) as ConfigurationsManager;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an ConfigurationsManager object. \n You have to have exactly one ConfigurationsManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // release reference on exit
        s_Instance = null;
    }
    #endregion

    /// <summary>
    /// Counts callbacks that have returned, successful or not; countToLoad is 3 to match the three
    /// requests issued by DownloadLatestConfigurations.
    /// </summary>
    protected int curCount = 0;
    protected int countToLoad = 3;
    /// <summary>
    /// Raised by each callback that stored its configuration.
    /// </summary>
    protected int successCount = 0;
    protected int localisationsToLoad = 2;
    protected int localisationLoaded = 0;
    protected int localisationSuccessCount = 0;

    public TextAsset txtConfigGame;
    public TextAsset txtConfigIAP;
    public TextAsset txtConfigGlobalSettings;
    public TextAsset txtConfigLocalisations;
    public TextAsset txtConfigAldaRexLocalisations;

    /// <summary>
    /// Parsed game configuration; game_types and configs are the sub-objects read from its
    /// "game_types" and "configs" keys.
    /// </summary>
    protected JObject configGame;
    protected JObject game_types;
    protected JObject configs;

    protected JObject configIAP;
    protected JObject configGlobalSettigs;
    protected JObject configLocalisations;
    protected JObject configAldaRexLocalisations;

    public AldaRex.PR_Application application = new AldaRex.PR_Application();
    /// <summary>
    /// Raw JSON text copied from the profile; ParseConfigs parses these copies inside its async
    /// work rather than reading the profile there.
    /// </summary>
    protected string strConfigGame = string.Empty;
    protected string strConfigIAP = string.Empty;
    protected string strConfigGlobalSettings = string.Empty;

    void Awake()
    {
        DownloadLatestConfigurations();
    }

    #region Configurations

    /// <summary>
    /// Downloads the latest configurations asynchronously
    /// </summary>
    /// <param name="bForce">If set to <c>true</c> b force.</param>
    public virtual void DownloadLatestConfigurations(bool bForce = false)
    {
        // Without a logged-in user nothing is downloaded or parsed, so the parsed objects keep
        // their previous values.
        if (!PR_User.LoggedIn)
            return;

        // Check the versions for all configs to be false so that we can load them in the very first time 
        // regardless we are logged in for the first time or just getting back from logging out and in.
        if (PR_Profile.ConfigLastUpdateTime != string.Empty && !bForce) // here we have logged
        {
            DateTime dtOld = PR_Utility.ParseDateFromString(PR_Profile.ConfigLastUpdateTime);

            // Example: a sync 40 minutes ago gives 0.67 hours, so cached strings are parsed and no
            // request is made; after 90 minutes (1.5 hours) all three are fetched again.
            if ((DateTime.UtcNow - dtOld).TotalHours < 1)
            {
                ParseConfigs();
                return;
            }

            Debug.Log("Syncing with the server configurations!");

            if (BusyIndicatorBox.instance != null)
                BusyIndicatorBox.instance.Show();

            // The three requests are issued together; each callback calls CheckConfigurations, so
            // the order in which they return does not matter.
            PR_Configuration.GetConfiguration ("game", callbackConfigGame);
			PR_Configuration.GetConfiguration ("iap", callbackConfigIAP);
			PR_Setting.GetSettings ("global-settings-tellevex", callbackGlobalSettings);
        }
        else
        {
            // here we have logged in for the very first time
            Debug.Log("Syncing with the server configurations for the first time!");

            if (BusyIndicatorBox.instance != null)
                BusyIndicatorBox.instance.Show();

			PR_Configuration.GetConfiguration ("game", callbackConfigGame);
			PR_Configuration.GetConfiguration ("iap", callbackConfigIAP);
			PR_Setting.GetSettings ("global-settings-tellevex", callbackGlobalSettings);
        }
    }

    /// <summary>
    /// Copies the profile strings first, then parses in Loom.RunAsync. Each object is parsed only
    /// when it is still null or bForce is set, so the cached path parses once, while a successful
    /// sync passes true to replace the older objects.
    /// </summary>
    private void ParseConfigs(bool bForce = false)
    {
        strConfigGame = PR_Profile.ConfigGame;
        strConfigIAP = PR_Profile.ConfigIAP;
        strConfigGlobalSettings = PR_Profile.ConfigGlobalSettings;

        Loom.RunAsync(() =>
        {
            if (bForce || configGame == null)
            {
				configGame = JObject.Parse(strConfigGame);
				game_types = PR_Utility.ParseHashtable(configGame, "game_types");
				configs = PR_Utility.ParseHashtable(configGame, "configs");
            }

            if (bForce || configIAP == null)
            {
				configIAP = JObject.Parse(strConfigIAP);
            }

            if (bForce || configGlobalSettigs == null)
            {
				configGlobalSettigs = Newtonsoft.Json.Linq.JObject.Parse(strConfigGlobalSettings);
            }
        });
    }

    #endregion Configurations

    #region Configurations Parser/Extractor
    public Newtonsoft.Json.Linq.JArray GetGifts()
    {
        // The guard tests the stored profile text, not the parsed object; when the text is empty a
        // warning is shown and an empty array is returned.
        if (PR_Profile.ConfigGlobalSettings == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return new Newtonsoft.Json.Linq.JArray();
        }
		return PR_Utility.ParseArray(this.configGlobalSettigs, "gifts");
    }
    #endregion Configurations Parser/Extracter

    /// <summary>
    /// Example: game and settings succeed but IAP fails, giving curCount 3 and successCount 2; the
    /// busy indicator is hidden, but nothing is reparsed and no update event is sent.
    /// </summary>
    protected virtual void CheckConfigurations()
    {
        curCount++;

        if (curCount >= countToLoad)
        {
            BusyIndicatorBox.instance.Hide();

            if (successCount >= countToLoad)
            {
                ParseConfigs(true);

                // Written only on full success; this is the string parsed by the one-hour check in
                // DownloadLatestConfigurations.
                PR_Profile.ConfigLastUpdateTime = DateTime.UtcNow.ToString();
                Messenger<bool>.Invoke("OnConfigurationsUpdated", true);

                // Copies a positive BonusCredits value from MyConfigurationsManager into the
                // server config held by PR_Config.
                if (MyConfigurationsManager.instance.BonusCredits > 0)
                {
                    PR_Config.instance.serverConfig.BonusCredits = MyConfigurationsManager.instance.BonusCredits;
                }
            }
        }
    }

	/// <summary>
	/// Expects an envelope with "code" and "message" keys and takes the payload from message.data.
	/// If either key is missing, code stays -1 and the failure branch runs even for valid JSON. The
	/// payload is re-serialized with toJson before it is saved. Every path ends in
	/// CheckConfigurations so that the completion count can reach three, and the method always
	/// returns 0.
	/// </summary>
	protected virtual int callbackConfigGame(WWW www)
	{
		if(string.IsNullOrEmpty(www.error))
		{
			int code = -1;
			Hashtable result = (Hashtable)MiniJSONL.jsonDecode (www.text);
			if(result != null)
			{
				if (result.ContainsKey ("message") && result.ContainsKey ("code")) 
				{ 
					code = PR_Utility.ParseInt (result, "code");

					Hashtable message = PR_Utility.ParseHashtable (result, "message");
					result = PR_Utility.ParseHashtable (message, "data");
				}
			}

			if(code == 200)
			{
				PR_Profile.ConfigGame = result.toJson();
				strConfigGame = PR_Profile.ConfigGame;

				successCount++;
			}
			else
			{
				if (BusyIndicatorBox.instance != null)
					BusyIndicatorBox.instance.Hide();

				// Clearing the timestamp makes the next DownloadLatestConfigurations ignore the
				// cache and fetch again.
				PR_Profile.ConfigLastUpdateTime = string.Empty;

				UI_MessageBox.instance.Show(this.gameObject, "Error getting config file!", www.text + " :  Note that you have to turn on the internet for the fist time to get the latest cofigurations", MessageBoxType.OK_CANCEL, 1);
			}
		}
		else
		{
			if(!PR_Config.bReleaseVersion)
				Debug.Log(www.error);
				
			if (BusyIndicatorBox.instance != null)
				BusyIndicatorBox.instance.Hide();

			PR_Profile.ConfigLastUpdateTime = string.Empty;

			UI_MessageBox.instance.Show(this.gameObject, "Error getting config file!", www.error + " : Note that you have to turn on the internet for the fist time to get the latest cofigurations", MessageBoxType.OK_CANCEL, 1);    
		}

		CheckConfigurations();

		return 0;
	}

	/// <summary>
	/// Same envelope handling as callbackConfigGame, but it stores the result in ConfigIAP.
	/// </summary>
	protected virtual int callbackConfigIAP(WWW www)
	{
		if(string.IsNullOrEmpty(www.error))
		{
			int code = -1;
			Hashtable result = (Hashtable)MiniJSONL.jsonDecode (www.text);
			if(result != null)
			{
				if (result.ContainsKey ("message") && result.ContainsKey ("code")) 
				{ 
					code = PR_Utility.ParseInt (result, "code");

					Hashtable message = PR_Utility.ParseHashtable (result, "message");
					result = PR_Utility.ParseHashtable (message, "data");
				}
			}

			if(code == 200)
			{
				PR_Profile.ConfigIAP = result.toJson();
				strConfigIAP = PR_Profile.ConfigIAP;

				successCount++;
			}
			else
			{
				if (BusyIndicatorBox.instance != null)
					BusyIndicatorBox.instance.Hide();

				PR_Profile.ConfigLastUpdateTime = string.Empty;
				UI_MessageBox.instance.Show(this.gameObject, "Error!", www.text + " : Config IAP", MessageBoxType.OK_CANCEL, 1);
			}
		}
		else
		{
			if(!PR_Config.bReleaseVersion)
				Debug.Log(www.error);

			if (BusyIndicatorBox.instance != null)
				BusyIndicatorBox.instance.Hide();

			PR_Profile.ConfigLastUpdateTime = string.Empty;
			UI_MessageBox.instance.Show(this.gameObject, "Error!", www.error + " : Config IAP", MessageBoxType.OK_CANCEL, 1);    
		}

		CheckConfigurations();

		return 0;
	}

	/// <summary>
	/// Same envelope handling as callbackConfigGame, but it stores the result in
	/// ConfigGlobalSettings.
	/// </summary>
	protected virtual int callbackGlobalSettings(WWW www)
	{
		if(string.IsNullOrEmpty(www.error))
		{
			int code = -1;
			Hashtable result = (Hashtable)MiniJSONL.jsonDecode (www.text);
			if(result != null)
			{
				if (result.ContainsKey ("message") && result.ContainsKey ("code")) 
				{ 
					code = PR_Utility.ParseInt (result, "code");

					Hashtable message = PR_Utility.ParseHashtable (result, "message");
					result = PR_Utility.ParseHashtable (message, "data");
				}
			}

			if(code == 200)
			{
				PR_Profile.ConfigGlobalSettings = result.toJson();
				strConfigGlobalSettings = PR_Profile.ConfigGlobalSettings;

				successCount++;
			}
			else
			{
				if (BusyIndicatorBox.instance != null)
					BusyIndicatorBox.instance.Hide();

				PR_Profile.ConfigLastUpdateTime = string.Empty;
				UI_MessageBox.instance.Show(this.gameObject, "Error!", www.text + " : Config Global Settings" , MessageBoxType.OK_CANCEL, 1);
			}
		}
		else
		{
			if(!PR_Config.bReleaseVersion)
				Debug.Log(www.error);

			if (BusyIndicatorBox.instance != null)
				BusyIndicatorBox.instance.Hide();

			PR_Profile.ConfigLastUpdateTime = string.Empty;
			UI_MessageBox.instance.Show(this.gameObject, "Error!", www.error + " : Config Settings", MessageBoxType.OK_CANCEL, 1);
		}

		CheckConfigurations();

		return 0;
	}


    #region JObject

    public virtual Newtonsoft.Json.Linq.JArray GetIAPList(ShopItemType type)
    {
        if (PR_Profile.ConfigIAP == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
            return new Newtonsoft.Json.Linq.JArray();
        }

		// Reads the "coins" array from the parsed IAP configuration.
		return PR_Utility.ParseArray(this.configIAP, "coins");
    }
		
	public Newtonsoft.Json.Linq.JArray GetTelcomPayments()
	{
		if (PR_Profile.ConfigGlobalSettings == string.Empty)
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
			return new Newtonsoft.Json.Linq.JArray();
		}

		// Returns the "telecom_payments" array from the global settings.
		return PR_Utility.ParseArray(this.configGlobalSettigs, "telecom_payments");
	}
		
	/// <summary>
	/// Returns true at the first telecom entry that matches the type literal, is published, lists
	/// the fixed "android" platform and includes the device's network country ISO among its network
	/// codes. An empty array, or no match, gives false.
	/// </summary>
	public bool IsCODAAvailable() 
	{
		if (PR_Profile.ConfigGlobalSettings == string.Empty)
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
			return false;
		}

		Newtonsoft.Json.Linq.JArray telecom = PR_Utility.ParseArray(this.configGlobalSettigs, "telecom_payments");

		string networkCode = PR_NativeWrapper.NetworkCountryISO;
		string platform = "android";

		foreach (JObject obj in telecom) {
			PR_Telecom pr_telecom = new PR_Telecom (obj);

			if (pr_telecom.type == "coda" && pr_telecom.published 
				&& pr_telecom.platforms.Contains (platform) && pr_telecom.network_codes.Contains (networkCode)) {
				return true;
			}
		}
		return false;
	}

	public List<string> GetTelcomNumbers()
	{
		if (PR_Profile.ConfigGlobalSettings == string.Empty)
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
			return new List<string>();
		}

		// Converts the "telecom_numbers" array into a list of strings.
		return PR_Utility.ParseArray(this.configGlobalSettigs, "telecom_numbers").toList ();
	}

	/// <summary>
	/// Checks two names in priority order and the first one present decides the type. A list
	/// holding both names gets the first name's bill type, and a list holding neither falls back to
	/// that same first type.
	/// </summary>
	public string GetPhoneBillType(List<string> telecomNumbers)
	{
		string telecomType = string.Empty;

		if (telecomNumbers.Contains ("Ooredoo")) {
			telecomType = "ooredoo_bill";
		} else if (telecomNumbers.Contains ("Belverex")) {
			telecomType = "belverex_bill";
		} else {
			telecomType = "ooredoo_bill";
		}

		return telecomType;
	}
		
	public Newtonsoft.Json.Linq.JObject GetCDNSettings()
	{
		if (PR_Profile.ConfigGlobalSettings == string.Empty)
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
			return new Newtonsoft.Json.Linq.JObject();
		}
		// Returns the "cdn_settings" object, or an empty JObject when no settings text is stored.
		return PR_Utility.ParseHashtable(this.configGlobalSettigs, "cdn_settings");
	}
	#endregion JObject

    #region Callbacks
    private void onMessageBoxOKClicked(int returnedCode)
    {
        // Only code 1 retries the download; any other code is ignored.
        if (returnedCode == 1)
        {
            Debug.Log("Trying to sync with the server configurations!");
            DownloadLatestConfigurations();
        }
    }
    #endregion Callbacks
}
