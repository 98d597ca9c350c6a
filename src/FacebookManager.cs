using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using AldaRex;

public class FacebookManager : MonoBehaviour 
{
	private static FacebookManager s_Instance = null;

	public static FacebookManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(FacebookManager)) as FacebookManager;

				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit() {
		s_Instance = null;
	}

	#region FUNCTIONS_EVENTS

    public void ShareOnFacebook(string title, string description)
    {
        if (FB.IsLoggedIn){

            strTitle = Localisation.instance.GetText(title, ELanguage.Myanmar_Zawgyi);
            strDescription = Localisation.instance.GetText(description, ELanguage.Myanmar_Zawgyi);

			BusyIndicatorBox.instance.Show();

            string storeLink = Config_Links.GetStoreLink();
            string iconLink = Config_Links.Icon_Link;

            FB.ShareLink(
                new System.Uri(storeLink),
                title: strTitle,
                description: strDescription,
                photoURL: new System.Uri(iconLink),
                callback: onShareResult);

			PR_Profile.ShareCount++;

        } else{
            AldaRex.AldaRex.LoginWithFacebook ();
        }
	}


    public void ShareScoresOnFacebook(int scores)
    {
        if (FB.IsLoggedIn)
        {
            string strTitle = Localisation.instance.GetText("ID_NewHighscore");
            string strDescription = string.Format(Localisation.instance.GetText("ID_FBShareScores"), scores);

            BusyIndicatorBox.instance.Show();

            string storeLink = Config_Links.GetStoreLink();
            string iconLink = Config_Links.Icon_Link;

            FB.ShareLink(
                new System.Uri(storeLink),
                title: strTitle,
                description: strDescription,
                photoURL: new System.Uri(iconLink),
                callback: onShareScoresResult);
        }
        else
        {
            AldaRex.AldaRex.LoginWithFacebook();
        }
    }

	public void InviteFriends(string title, string description)
	{
		numFriends = 0;

		if (FB.IsLoggedIn){

			BusyIndicatorBox.instance.Show();

			string storeLink = Config_Links.GetStoreLink();
			string iconLink = Config_Links.Icon_Link;

			strTitle = Localisation.instance.GetText(title);
			strDescription = Localisation.instance.GetText(description);

			string[] mFriendList = new string[]{};
			
			var options = new List<object>(){ "app_non_users" };

			FB.AppRequest(
			    message: strDescription,
			    recipients: null,
			    filters: options, excludeIds: null,
			    maxRecipients: 0,
			    data: "", title: "",
			    callback: onInviteResult);

			PR_Profile.InviteCount++;


		} else{
			strTitle = title;
			strDescription = description;
			bInviting = true;
			AldaRex.AldaRex.LoginWithFacebook();
		}
	}
    #endregion

    #region Watching_ADs
	
    public void WatchRewardedAds(){

        if (PR_AdsManager.instance.IsRewardedVideoReady ()) {
            
			Debug.Log ("Showing Google rewarded ads");

			PR_AdsManager.instance.ShowRewardedVideoAds ();

		} else {
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_RewardVideoNotReady", MessageBoxType.OK, 1, true);
		}
	}
    #endregion

	#region CALLBACK_FUNCTIONS_EVENTS
	void OnEnable()
	{
		PR_Events.onUserRegistered += onUserRegistered;
		PR_AdsEvents.onCoinsRewarded += onCoinsRewarded;
	}

	void OnDisable()
	{
		PR_Events.onUserRegistered -= onUserRegistered;
		PR_AdsEvents.onCoinsRewarded -= onCoinsRewarded;
	}

	void onUserRegistered(bool val)
	{
		if (bSharing) {
			ShareOnFacebook (strTitle, strDescription);
		}
		if (bInviting) {
			bInviting = false;
			InviteFriends (strTitle, strDescription);
		}
	}

	void onCoinsRewarded(bool val)
	{
        string description = string.Format(Localisation.instance.GetText("ID_Reward_Video"), 10000);

        #if UNITY_EDITOR
				
		#else
        UI_MessageBox.instance.Show (gameObject, Localisation.instance.GetText("ID_Successful"), description, MessageBoxType.OK, 1, false);
        #endif

		PR_PlayerBase.AddCredits (10000, "rewarded_1000", "video", null);
	}

	void onShareResult(IShareResult result)
	{
		bSharing = false;
		BusyIndicatorBox.instance.Hide();

		// Some platforms return the empty string instead of null.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
		}
        else
        {

            AnalyticsManager.instance.AddShareOnFacebook();

			if (PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "share_count") < 1)
			{
                BusyIndicatorBox.instance.Show();

                PR_PlayerBase.AddCredits(MyConfigurationsManager.instance.BonusFacebookShare, "facebook_share", "facebook_share", callbackUpdateCreditsFBShare);
            }
			else
			{
				UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_ShareLimitReached", MessageBoxType.OK, 0, true);
			}

            PR_PlayerBase.AddCustomDataField("share_count", 1);
        }
	}

    void onShareScoresResult(IShareResult result)
    {
        bSharing = false;
        BusyIndicatorBox.instance.Hide();

        // Some platforms return the empty string instead of null.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
        }
        else
        {
            PR_PlayerBase.AddCredits(MyConfigurationsManager.instance.BonusFacebookInvite, "share_scores", PR_Config.instance.appSKU);

            AnalyticsManager.instance.AddShareOnFacebook();
        }
    }

	void onInviteResult(IAppRequestResult result)
	{
		BusyIndicatorBox.instance.Hide();

		// Some platforms return the empty string instead of null.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
		}
		else{

			AnalyticsManager.instance.AddFacebookFriendsInvited();

			if (PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "invite_count") < 2){

                numFriends = result.To.Count();

                BusyIndicatorBox.instance.Show();

                int mAmount = MyConfigurationsManager.instance.BonusFacebookInvite * numFriends;
                mAmount = Mathf.Clamp(mAmount, 5000, 100000);

                PR_PlayerBase.AddCredits(mAmount, "facebook_invite", "facebook_invite", callbackUpdateCreditsFBInvite);
            }else{

                ToastBox.instance.Show("ID_InviteLimitReached", true);
            }

            PR_PlayerBase.AddCustomDataField("invite_count", 1);
        }
	}

	int callbackUpdateCreditsFBShare(WWW www)
	{
		if (string.IsNullOrEmpty(www.error))
		{
			BusyIndicatorBox.instance.Hide();

			int status = -1;

            Hashtable ht = PR_Resource.LoadData(www.text, out status);

			if (status == (int)HttpStatusCode.OK)
			{
				UI_MessageBox.instance.Show (gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_Reward_ShareFacebook"), MyConfigurationsManager.instance.BonusFacebookShare), MessageBoxType.OK, -1, false);

			}else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}

		}else{

            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

		return 0;
	}

	int callbackUpdateCreditsFBInvite(WWW www)
	{
		if (string.IsNullOrEmpty(www.error))
		{
			BusyIndicatorBox.instance.Hide();

			int status = -1;

            Hashtable ht = PR_Resource.LoadData(www.text, out status);

			if (status == (int)HttpStatusCode.OK){

                int mAmount = Mathf.Clamp(numFriends * MyConfigurationsManager.instance.BonusFacebookInvite, 5000, 100000);

				UI_MessageBox.instance.Show (gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_Reward_FriendsInvited"), numFriends, mAmount), MessageBoxType.OK, -1, false);
			}else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else{
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		
		return 0;
	}

	protected int callBackUpdateCredits(WWW www)
	{
		BusyIndicatorBox.instance.Hide();

        int status = -1;

        Hashtable ht = PR_Resource.LoadData(www.text, out status);

		if (status == (int)HttpStatusCode.OK) {
            PR_Profile.User = ht.toJson();

			PR_Events.FireUserRefreshEvent(true);
		}
		else
		{
            PR_Events.FireUserRefreshEvent(true);
		}

		return 0;
	}
	#endregion

	#region MAIN_VARIABLES
	string strTitle;
	string strDescription;
    int numFriends;
    bool bSharing;
    bool bInviting;
	#endregion

}
