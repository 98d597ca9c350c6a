/*
 * Chooses and shows ads for a Unity scene. On Start, devices whose network country code is "mm"
 * cache a campaign ad list through PR_Advertisement; other devices call the two request methods,
 * which only log. Showing an interstitial steps a shared counter in GlobalVariables: a local ad
 * from cachedAdsList appears only once the counter exceeds 1, and other calls show the ratings box
 * and a promotion package instead. Local ads rotate through cachedAdsList using the index stored
 * in PR_Profile.CurAds and skip ads that are already installed. The rewarded-video path never
 * reports ready, so it falls back to a local ad plus a not-ready event.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;


namespace AldaRex
{
    public class PR_AdsManager : MonoBehaviour
    {
        public bool bTest;
        public string admob_rewarded_video = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";
        public string admob_interstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        public string unity_ads = "YOUR_UNITY_ADS_GAME_ID";
        public string publisherID = string.Empty;
        public string tag = "default";
        public string testDeviceID = "YOUR_TEST_DEVICE_ID";
        /// <summary>
        /// Campaign ID and key handed to PR_Advertisement.CacheAds in Start, and only on the "mm"
        /// branch.
        /// </summary>
        public string AdCampaignID = string.Empty;
        public string AdCampaignKey = string.Empty;

        public bool rewardBasedEventHandlersSet;


        /// <summary>
        /// Cached result of the scene lookup done by instance; OnApplicationQuit sets it back to
        /// null.
        /// </summary>
        private static PR_AdsManager s_Instance = null;

        public static PR_AdsManager instance
        {
            get
            {
                // The scene is searched only while the cache is empty. If no component is found,
                // the getter logs and returns null, and the next access searches again.
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType(typeof(PR_AdsManager)) as PR_AdsManager;

                    if (s_Instance == null)
                    {
                        Debug.Log("Could not locate an PR_AdsManager object. \n You have to have exactly one PR_AdsManager in the scene.");
                    }

                }
                return s_Instance;
            }
        }

        void OnApplicationQuit()
        {
            s_Instance = null;
        }

        /// <summary>
        /// Entries read by ShowLocalAds. Each element must be a JObject, because the foreach there
        /// casts every entry to JObject.
        /// </summary>
        public JArray cachedAdsList = new JArray();

        // Use this for initialization
        void Start()
        {
            // Only the "mm" network country caches campaign ads here, and their result arrives in
            // callbackCachedAds. Other countries never fill the list from this method.
            if (PR_NativeWrapper.NetworkCountryISO == "mm")
            {
                PR_Advertisement.CacheAds(AdCampaignID, AdCampaignKey, callbackCachedAds);
            }
            else
            {
                RequestRewardBasedVideo();
                RequestInterstitial();
            }
        }

        //--------------------------------------------------------------//
        #region GOOGLE ADS

        public void RequestRewardBasedVideo()
        {
            Debug.Log("Requesting reward based videos!");
        }

        public bool IsRewardedVideoReady()
        {
            // Always false, so any caller that checks readiness first never sees a rewarded video
            // as available.
            return false;
        }

        public void ShowRewardedVideoAds()
        {
            // The local ad is shown first, and the not-ready event is then fired with true.
            ShowLocalAds();
            PR_AdsEvents.FireRewardedVideoNotReadyEvent(true);
        }
        #endregion
        //--------------------------------------------------------------//
        #region GoogleAds HandleERRORoLOADS

        private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
        {
            Debug.Log("Rewarded video loaded and ready to show");
        }

        private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
        {
            PR_AdsEvents.FireRewardedVideoCancelledEvent(true);
        }

        private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
        {
            PR_AdsEvents.FireRewardedVideoCancelledEvent(true);
        }

        private void HandleRewardBasedVideoStarted(object sender, EventArgs e)
        {
        }

        private void HandleRewardBasedVideoOpened(object sender, EventArgs e)
        {
        }

        public void RequestInterstitial()
        {
            Debug.Log("Requesting interstitial Ads!");
        }

        public void ShowInterstitialAds()
        {
            // Example: starting from curAds 0, the first call shows ratings and sets it to 1. The
            // second sets it to 2, and the third shows a local ad and resets it to 0.
            if (GlobalVariables.curAds > 1)
            {
                if (PR_NativeWrapper.NetworkCountryISO == "mm")
                {
                    ShowLocalAds();
                }
                else
                {
                    ShowLocalAds();
                    Debug.Log("Showing Local Ads since google ads not ready!");
                }


                GlobalVariables.curAds = 0;
            }
            else
            {
                Box_Ratings.instance.Show();
                GlobalVariables.curAds++;

                PR_PackageManager.instance.ShowPromotionPackage();
            }


        }


        void ShowLocalAds()
        {
            PR_Advertisement ad = null;
            // With an empty list, ad stays null and nothing is shown.
            if (cachedAdsList.Count > 0)
            {
                // Wraps a stale index; for example, CurAds 5 with 3 cached ads restarts at 0.
                if (PR_Profile.CurAds >= cachedAdsList.Count)
                {
                    PR_Profile.CurAds = 0;
                }
                int idx = 0;
                foreach (JObject jObject in cachedAdsList)
                {
                    if (idx == PR_Profile.CurAds)
                    {
                        ad = new PR_Advertisement(jObject);
                        string bundleID = ad.bundle_id;
                        if (PR_NativeWrapper.NetworkCountryISO == "mm")
                        {
                            bundleID = bundleID + "M";
                        }
                        // An installed ad bumps CurAds, so the next idx now matches and that entry
                        // is tried. Example: with 3 ads, CurAds 0 and ad 0 installed, CurAds
                        // becomes 1 and ad 1 is tested. If every remaining ad is installed, ad
                        // ends null and CurAds equals Count, which the wrap above resets on the
                        // next call.
                        if (ad.IsInstalled)
                        {
                            ad = null;
                            PR_Profile.CurAds++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    idx++;

                }
            }

            // Null here means either the list was empty or every candidate from CurAds onward was
            // installed.
            if (ad != null)
            {
                Box_InterstitialAds.instance.Show(ad);
            }
        }

        private void HandleInterstitialAdsFailedToLoad(object sender, EventArgs e)
        {
        }

        void HandleInterstitialAdsClosed(object sender, EventArgs e)
        {
        }

        private void HandleInterstitialAdsLeftApplication(object sender, EventArgs e)
        {
        }

        void HandleInterstitialAdsOpened(object sender, EventArgs e)
        {
        }

        void HandleInterstitialAdsLoaded(object sender, System.EventArgs e)
        {
        }
        #endregion
        //--------------------------------------------------------------//
        #region CACHING NEXT ADS BANNERS

        public static void GetNextCacheAds(Func<WWW, int> callbackFunction = null)
        {
            // Takes the campaign ID and key from PR_Config, not from the inspector fields above.
            // callbackFunction defaults to null and is passed on as given.
            var ad = new PR_Advertisement();
            ad.GetAdsInternal(PR_Config.instance.campaignConfig.ID, PR_Config.instance.campaignConfig.Key, callbackFunction);
        }

        int callbackCachedAds(WWW www)
        {
            // Success only logs. On error, a message is logged only when PR_Profile.CachedAds
            // holds something.
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Ads Cached");
            }
            else
            {
                if (PR_Profile.CachedAds != string.Empty)
                {
                    Debug.Log("Ads loaded from offline caches");
                }
            }
            // The int return exists to fit the Func<WWW, int> callback shape, and it is always 0
            // here.
            return 0;
        }

        #endregion

    }
}
