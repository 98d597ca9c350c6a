/*
 * Gives typed lookups into the game, global-settings and IAP configuration JSON held by the
 * ConfigurationsManager base, and is reached as a scene singleton found on first access. The
 * game-type checks combine a published flag with a list of weekdays, and the numeric properties
 * read flat keys from configs. Several Get methods first check a PR_Profile config string. When it
 * is empty they show a warning message box and return an empty collection, zero or a fixed
 * fallback instead of parsing. The first four getters instead catch and log any exception and
 * return an empty container.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using AldaRex;
using Antares.QRCode;

public class MyConfigurationsManager : ConfigurationsManager
{
    /// <summary>
    /// Hides the base class's static field so this subclass keeps its own cached reference.
    /// </summary>
    new static MyConfigurationsManager s_Instance = null;

    public static new MyConfigurationsManager instance
    {
        get
        {
            // The instance is found lazily with FindObjectOfType and cached. If the scene has
            // none, a message is logged and null is returned, and the search runs again on the
            // next access.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MyConfigurationsManager)) as MyConfigurationsManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MyConfigurationsManager object. \n You have to have exactly one MyConfigurationsManager in the scene.");
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Clearing the cached reference makes a later access search the scene again.
    /// </summary>
    void OnApplicationQuit()
    {
        // release reference on exit
        s_Instance = null;
    }

    /// Game Rules
    public JObject GetGameTypes()
    {
        JObject gameTypes = new JObject();

        // If any exception is thrown while reading, it is logged and the catch path returns the
        // empty object created above.
        try
        {
            JObject configGame = this.configGame;
            gameTypes = PR_Utility.ParseHashtable(configGame, "game_types");
        }
        catch (System.Exception e)
        {
            Debug.Log("Error while getting room types " + e.Message);
        }

        return gameTypes;
    }

    public JArray GetRoomInfos()
    {
        // Each array getter below follows the same pattern: on an exception it is logged and the
        // empty array created here is returned.
        JArray roomInfos = new JArray();

        try
        {
            JObject configGame = this.configGame;
            roomInfos = PR_Utility.ParseArray(configGame, "room_infos", 0);
        }
        catch (System.Exception e)
        {
            Debug.Log("Error while getting room Infos " + e.Message);
        }

        return roomInfos;
    }

    public JArray GetChests()
    {
        JArray chestsArray = new JArray();

        try
        {
            JObject configGame = this.configGame;
            chestsArray = PR_Utility.ParseArray(configGame, "chests", 0);
        }
        catch (System.Exception e)
        {
            Debug.Log("Error while getting chests " + e.Message);
        }

        return chestsArray;
    }

    public JArray GetRewards()
    {
        JArray rewardsArray = new JArray();

        try
        {
            JObject configGame = this.configGame;
            rewardsArray = PR_Utility.ParseArray(configGame, "rewards", 0);
        }
        catch (System.Exception e)
        {
            Debug.Log("Error while getting rewards " + e.Message);
        }

        return rewardsArray;
    }



    public bool bIsGameUnlocked(GameType gameType)
    {
        // With no game_types object every game counts as locked. Otherwise the bool stored under
        // the enum value's name decides.
        if (game_types == null)
        {
            return false;
        }

        return PR_Utility.ParseBool(game_types, gameType.ToString());
    }

    public bool bIsGameAvailable(GameType gameType)
    {
        if (game_types == null)
        {
            return false;
        }

        // Looks up the entry keyed by the enum's name. An unpublished entry is unavailable
        // whatever its days say.
        JObject gameInfo = PR_Utility.ParseHashtable(game_types, gameType.ToString());

        bool bPublished = PR_Utility.ParseBool(gameInfo, "published");
        if (!bPublished)
        {
            return false;
        }

        string strAvailableDays = PR_Utility.ParseString(gameInfo, "available_days");

        // Today's weekday in local time, lowercased, e.g. "monday".
        string today = System.DateTime.Now.DayOfWeek.ToString().ToLower();
        // "all" matches every day. Otherwise this is a substring test, so "monday,friday" makes
        // the game available on a Monday.
        if (strAvailableDays == "all" || strAvailableDays.Contains(today))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// These values come from the flat configs object rather than the game config, each read under
    /// the key shown.
    /// </summary>
    public float Commisions
    {
        get
        {
            return PR_Utility.ParseFloat(configs, "commision");
        }
    }

    public float DailyGemsTransferLimit
    {
        get
        {
            return PR_Utility.ParseFloat(configs, "daily_gems_transfer_limit");
        }
    }

    public float DailyCoinsTransferLimit
    {
        get
        {
            return PR_Utility.ParseFloat(configs, "daily_coins_transfer_limit");
        }
    }

    public int BonusCredits
    {
        get
        {
            return PR_Utility.ParseInt(configs, "bonus_credits");
        }
    }

    public int BonusFacebookShare
    {
        get
        {
            return PR_Utility.ParseInt(configs, "bonus_facebook_share");
        }
    }

    public int BonusFacebookInvite
    {
        get
        {
            return PR_Utility.ParseInt(configs, "bonus_facebook_invite");
        }
    }

    public int BonusWatchVideo
    {
        get
        {
            return PR_Utility.ParseInt(configs, "bonus_watch_video");
        }
    }

    public bool CanTransfer
    {
        get
        {
            // Transfers are allowed when the device's network country code appears anywhere in the
            // configured string, e.g. "MM" within "MM,TH". This is a substring test, not a split
            // list.
            string countriesToAllowTransfer = PR_Utility.ParseString(configs, "countries_to_allow_transfer");
            return countriesToAllowTransfer.Contains(AldaRex.PR_NativeWrapper.NetworkCountryISO);
        }
    }

    //Game
    public JArray GetBetAmounts()
    {
        // An empty cached game config means nothing was synced, so the user is warned and an empty
        // array is returned instead of parsing.
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return new JArray();
        }

        return PR_Utility.ParseArray(this.configGame, "bet_amounts", 0);
    }

    public JArray GetLevelPoints()
    {
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return new JArray();
        }

        return PR_Utility.ParseArray(this.configGame, "level_points", 0);
    }

    public float GetExchangeRateFromCoinsToGems()
    {
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            // Without config this rate falls back to 0.4 rather than zero. The two methods below
            // do the same.
            return 0.4f;
        }

        // The rates are nested under an exchange_rates object in the game config, each read by its
        // own key.
        JObject exchangeRates = PR_Utility.ParseHashtable(this.configGame, "exchange_rates");
        return PR_Utility.ParseFloat(exchangeRates, "coins_to_gems");
    }

    public float GetExchangeRateFromGemsToCoins()
    {
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return 0.4f;
        }

        JObject exchangeRates = PR_Utility.ParseHashtable(this.configGame, "exchange_rates");

        return PR_Utility.ParseFloat(exchangeRates, "gems_to_coin");
    }

    public float GetExchangeRateFromCoinsToMainCredits()
    {
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return 0.4f;
        }
        JObject exchangeRates = PR_Utility.ParseHashtable(this.configGame, "exchange_rates");

        return PR_Utility.ParseFloat(exchangeRates, "coins_to_main_credits");
    }


    //global settings

    public List<string> GetCustomerServiceNumbers()
    {
        if (PR_Profile.ConfigGlobalSettings == string.Empty)
        {
            // Unlike the other config checks, this warning uses an OK/Cancel box with an extra
            // argument of 1.
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK_CANCEL, 1);
            return new List<string>();
        }
        JArray customerServiceNumberList = PR_Utility.ParseArray(this.configGlobalSettigs, "customer_service_numbers", 0);
        // The JSON array is turned into a list of strings through the toList extension.
        return customerServiceNumberList.toList();
    }

    //IAP
    public override JArray GetIAPList(ShopItemType type)
    {
        if (PR_Profile.ConfigIAP == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            return new JArray();
        }

        // Any type other than Coins or Gems falls to the default case and reads the coins list.
        string key = "coins";

        switch (type)
        {
            case ShopItemType.Coins:
                key = "coins";
                break;
            case ShopItemType.Gems:
                key = "gems";
                break;
            default:
                break;
        }
        return PR_Utility.ParseArray(this.configIAP, key, 0);
    }

    //global settings - Chat Packs

    public JArray GetChatMessagesFromPack(string type, out int gems)
    {
        if (PR_Profile.ConfigGame == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "Configuration file not available and you need to sync with the server again!", MessageBoxType.OK);
            gems = 0;
            return new JArray();
        }

        JArray chatPackArray = PR_Utility.ParseArray(this.configGame, "chat_packs", 0);
        // Each element is cast to JObject while scanning. The first pack whose type equals the
        // argument supplies both the gems cost and the messages.
        foreach (JObject chatPack in chatPackArray)
        {
            string packType = PR_Utility.ParseString(chatPack, "type");

            if (type == packType)
            {
                gems = PR_Utility.ParseInt(chatPack, "gems");
                return PR_Utility.ParseArray(chatPack, "messages", 0);
            }
        }

        // When no pack matches, the result is zero gems and an empty message array, just as when
        // the config is missing.
        gems = 0;
        return new JArray();
    }
}
