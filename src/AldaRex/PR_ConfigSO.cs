/*
 * Plain serializable settings containers: server app identity and bonus credits, two payment
 * client setups, campaign keys, in-app item ids, Facebook app settings and Android push
 * credentials. Each has public fields with defaults, so Unity can show and store them as fields of
 * another serialized object. Nothing here reads or validates the values.
 */
using UnityEngine;

namespace AldaRex
{
    [System.Serializable]
    public class ServerConfig
    {
        public string AppName = "app_name";
        public string AppID = "1";
        public string AppKey = "app_key";
        public int BonusCredits = 500;
    }
    [System.Serializable]
    public class BelverexConnectPaymentConfig
    {
        public string ClientID = string.Empty;
        public string ClientSecret = string.Empty;
        public string ConnectCallback = string.Empty;
        public string AccessTokenCallback = string.Empty;
        public string ConnectScope = string.Empty;
    }

    [System.Serializable]
    public class BelverexPaymentConfig
    {
        public string ClientID = string.Empty;
        public string ClientSecret = string.Empty;
        public string Cpid = string.Empty;
        public string loginName = string.Empty;
        public string password = string.Empty;
    }

    [System.Serializable]
    public class CampaignConfig
    {
        public string MongoID = "campaign_mongo_id";
        public string ID = "campaign_id";
        public string Key = "campaign_key";
        public string Secret = "campaign_secret";

    }

    [System.Serializable]
    public class IAPCofig
    {
        public string[] VelbetixIAPItemIDs;

    }

    [System.Serializable]
    public class FacebookAppConfig
    {
        public string FB_AppID = "fb_app_id";
        public string FB_AppSecret = "fb_app_secret";
        public string FB_AccessToken = "fb_app_acess_token";
        /// <summary>
        /// A comma-separated list with a space after each comma, so splitting on commas alone
        /// leaves leading spaces on the entries.
        /// </summary>
        public string Permissions = "publish_actions, email, user_friends";

    }

    [System.Serializable]
    public class AndroidGCMConfig
    {
        public string GCM_Sender_Key = string.Empty;
        public string GCM_API_Key = string.Empty;
        public string ProjectID = string.Empty;
        public string Public_Key = string.Empty;
        public string DeviceTokenAndroid = string.Empty;
    }
}
