/*
 * Shows a full-screen advertisement with a localised title and description, an icon, a banner, and
 * a download button that opens the ad's Play Store link. Showing an ad and pressing download each
 * report a counter to the server. When a report fails, its callback writes a record to the
 * ads-caches.data offline cache and sets PlayerProfile.NeedSync.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_InterstitialAds : HUDBox
{
    private static Box_InterstitialAds s_Instance = null;
    public UI_Image imgIcon;
    public UI_Image imgBanner;
    public Sprite placeholderImage;
    public Sprite placeholderBanner;

    public FontSelector txtTitle;
    public FontSelector txtDescription;
    public UI_Button btnDownload;

    private PR_Advertisement advertisement;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_InterstitialAds instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_InterstitialAds)) as Box_InterstitialAds;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected override void Started()
    {
        base.Started();
        btnDownload.AddEventListener(gameObject, "onDownload", "onSelectionChanged");
    }
    #endregion

    #region Event Handling
    public void Show(PR_Advertisement advertisement)
    {
        base.Show();

        this.advertisement = advertisement;

        // English text is the default; the mm entries replace it only when the profile language is
        // exactly Myanmar.
        string _title = advertisement.title.ParseString("en");
        string _description = advertisement.desc_short.ParseString("en");

        if (PlayerProfile.Language == "Myanmar")
        {
            _title = advertisement.title.ParseString("mm");
            _description = advertisement.desc_short.ParseString("mm");
        }

        txtTitle.SetText(_title, false, ELanguage.None, false);
        txtDescription.SetText(_description, false, ELanguage.None, false);

        imgIcon.LoadImage(advertisement.images.ParseString("icon_url_300"), false);
        imgBanner.LoadImage(advertisement.images.ParseString("banner_landscape_url_500"), false);

        // The view is counted on every Show of an ad, after the image loads have been requested.
        PR_Advertisement.IncreaseInterstitialViewCount(advertisement.my_id, callbackInterstitialViewCount);
    }

    void onDownload()
    {
        string googleLink = string.Empty;
        // When the network country ISO is mm, the letter M is appended to the playstore link;
        // otherwise the link is used unchanged.
        if (PR_NativeWrapper.NetworkCountryISO == "mm")
        {
            googleLink = advertisement.store_links.ParseString("playstore") + "M";
        }
        else
            googleLink = advertisement.store_links.ParseString("playstore");
        // The click count is requested before the store link is opened.
        PR_Advertisement.IncreaseInterstitialClickCount(advertisement.my_id, callbackInterstitialClickCount);
        Application.OpenURL(googleLink);
    }

    protected int callbackInterstitialViewCount(WWW www)
    {
        if (www.error != null)
        {
            PlayerProfile.NeedSync = true;

            Hashtable cacheData = new Hashtable();
            cacheData.Add("cache_type", "interstitial_view_count");
            // Each record holds a cache_type, the advertisement id and a true flag, and is
            // serialised with toJson.
            cacheData.Add("advertisement_id", advertisement.my_id);
            cacheData.Add("interstitial_view_count", true);

            PR_OfflineCacheManager.AddToOfflineCache("ads-caches.data", cacheData.toJson());
        }

        return 0;
    }

    protected int callbackInterstitialClickCount(WWW www)
    {
        if (www.error != null)
        {
            PlayerProfile.NeedSync = true;

            Hashtable cacheData = new Hashtable();
            cacheData.Add("cache_type", "interstitial_click_count");
            cacheData.Add("advertisement_id", advertisement.my_id);
            // The click record uses the cache_type interstitial_click_count but stores its flag
            // under interstitial_download_count.
            cacheData.Add("interstitial_download_count", true);

            PR_OfflineCacheManager.AddToOfflineCache("ads-caches.data", cacheData.toJson());
        }

        return 0;
    }
    #endregion
}
