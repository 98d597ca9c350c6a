/*
 * Connects the game to the Facebook SDK. It starts the SDK when the component wakes, runs the
 * login, publish-permission, share and invite dialogs, and turns a successful login into a game
 * account registration. After a read-permission login, AuthCallback requests the user's Graph
 * profile. callBackFBProfile flattens it into a Hashtable and hands it to
 * PR_User.AuthenticateWithFacebook, and callbackProfile maps the returned status code to an event
 * or a message box. That profile callback also starts two coroutines that store comma-joined
 * friend and invitable-friend ids in PR_Profile. The public entry points are static, but the
 * coroutines run on the scene instance found through instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using Newtonsoft.Json;
using System.Linq;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace AldaRex
{
    /// <summary>
    /// Must sit on a GameObject in the scene. Awake starts the SDK, and the static login path later
    /// runs its coroutines on this component.
    /// </summary>
    public class AldaRex : MonoBehaviour
    {
        #region Singleton implementation
        /// <summary>
        /// Caches the scene lookup. It is cleared on quit so that a reference to a destroyed
        /// component is not handed out.
        /// </summary>
        static AldaRex s_Instance = null;

        /// <summary>
        /// Looked up lazily with FindObjectOfType on first access and cached; returns null and only
        /// logs when no AldaRex exists in the scene, so callers such as the friend-list coroutines
        /// need one present.
        /// </summary>
        public static AldaRex instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType(typeof (AldaRex)) as AldaRex;
                    if (s_Instance == null)
                    {
                        Debug.Log("Could not locate an AldaRex object. \n You have to have exactly " + "one AldaRex in the scene.");
                    }
                }
                return s_Instance;
            }
        }

        void OnApplicationQuit()
        {
            s_Instance = null;
        }

        #endregion

        // Methods
        void Awake()
        {
            // Loom is set up first because PR_CacheManager runs its file writes through
            // Loom.RunAsync.
            Loom.Initialize();

            // When the SDK is already initialized, Init is skipped and only the activation App
            // Event is sent, which is what InitCallback also does after a successful Init.
            if (!FB.IsInitialized)
            {
                // InitCallback runs when initialization finishes. OnHideUnity is called when the
                // SDK hides or shows the game, and it pauses or resumes time.
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }
        }


        public static void LoginWithFacebook()
        {
            // Only read permissions are requested here, and publish rights need
            // LoginWithFacebookPublishAction. The result goes to AuthCallback.
            var perms = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }


        public static void LogoutFromFacebook()
        {
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }
        }

        /// <summary>
        /// True only when a current token exists and its granted permissions include
        /// publish_actions. With no token it is false.
        /// </summary>
        public static bool bHasPublishPermission()
        {
            if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void LoginWithFacebookPublishAction()
        {
            // Same test as bHasPublishPermission. The publish login starts only when the
            // permission is missing, and AuthCallbackPublishing handles its result.
            if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                Debug.Log("Already have publish actions");
            }
            else
            {
                var permissions = new List<string>() { "publish_actions" };
                FB.LogInWithPublishPermissions(permissions, AuthCallbackPublishing);
            }
        }


        public static void ShareLinkOnFacebook(string strLink)
        {
            // new Uri throws UriFormatException for a malformed or relative string before any
            // dialog opens.
            Uri link = new Uri(strLink);
            // Share dialog example
            FB.ShareLink(link, string.Empty, string.Empty, null, callbackShareLink);
        }

        public static void ShareFeed(string strLink, string strLinkName, string strLinkCaption, string strDescription, string strPicture)
        {
            // The link and the picture must both be absolute URIs, or a parse exception is thrown
            // before FeedShare is called. The empty strings fill the recipient and media-source
            // arguments.
            Uri link = new Uri(strLink);
            FB.FeedShare(string.Empty, link, strLinkName, strLinkCaption, strDescription, new Uri(strPicture), string.Empty, callbackShareFeed);
        }

        public static void InviteApp(string strAppLinkURL = "https://fb.me/APP_LINK_ID", string strPreviewURL = "http://i.imgur.com/zkYlB.jpg")
        {
            Uri strAppLink = new Uri(strAppLinkURL);
            Uri strPreview = new Uri(strPreviewURL);
            // Uses the mobile-only FB.Mobile API, and the result goes to callbackAppInvite.
            FB.Mobile.AppInvite(strAppLink, strPreview, callbackAppInvite);
        }

        public static void GameRequests(string strAppLinkURL = "https://fb.me/APP_LINK_ID", string strPreviewURL = "http://i.imgur.com/zkYlB.jpg")
        {
            Uri strAppLink = new Uri(strAppLinkURL);
            Uri strPreview = new Uri(strPreviewURL);
            // Opens the same app invite dialog as InviteApp, with the same arguments and callback.
            FB.Mobile.AppInvite(strAppLink, strPreview, callbackAppInvite);
        }
        #region FACEBOOK FUNCTIONS
        static void callbackShareLink(IShareResult result)
        {
            // A cancelled dialog takes the error branch, so the log then shows an empty error
            // text.
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else if (!String.IsNullOrEmpty(result.PostId))
            {
                // Print post identifier of the shared content
                Debug.Log(result.PostId);
            }
            else
            {
                // Share succeeded without postID
                Debug.Log("ShareLink success!");
            }
        }

        static void callbackShareFeed(IShareResult result)
        {
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else if (!String.IsNullOrEmpty(result.PostId))
            {
                // Print post identifier of the shared content
                Debug.Log(result.PostId);
            }
            else
            {
                // Share succeeded without postID
                Debug.Log("ShareLink success!");
            }
        }

        static void callbackAppInvite(IAppInviteResult result)
        {

            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else
            {
                Debug.Log("Invite success");
            }

        } // end callbackAppInvite

        static void AuthCallback(ILoginResult result)
        {
            // Branches on FB.IsLoggedIn, not on the result object. Any outcome that leaves the SDK
            // logged out, whether cancel or error, fires the cancelled-login event.
            if (FB.IsLoggedIn)
            {
                AccessToken aaToken = AccessToken.CurrentAccessToken;

                // The form data is empty. The fields query picks which profile fields the Graph
                // call returns, and callBackFBProfile reads those same keys.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                FB.API("/me?fields=name,email,location,birthday,gender,cover,age_range", HttpMethod.GET, callBackFBProfile, dict);
                Debug.Log(aaToken.UserId);
            }
            else
            {
                PR_Events.FireOnCancelledLogin(true);
                Debug.Log("User cancelled login");
            }
        }

        static void AuthCallbackPublishing(ILoginResult result)
        {
            // On cancel or error this only logs. On success it hides the busy indicator and
            // announces that publish permission was granted.
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("User cancelled login");
            }
            else
            {
                BusyIndicatorBox.instance.Hide();
                PR_Events.FireUserPublishedPermissionEvent(true);
            }
        }

        //Called by AuthCallback once the user is sucessfully logged in
        static void callBackFBProfile(IGraphResult result)
        {
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("FB Profile retrival Error: " + result.Error);
            }
            else
            {
                // Parse the response and send an event
                Dictionary<string, object> dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

                // Each field is read through PR_Utility with the Graph field names requested in
                // AuthCallback. A field the user did not share gets whatever the helper returns
                // for a missing key.
                string strFBID = PR_Utility.ParseString(dict, "id");
                string strFullName = PR_Utility.ParseString(dict, "name");
                string strEmailAddress = PR_Utility.ParseString(dict, "email");
                string strBirthday = PR_Utility.ParseString(dict, "birthday");
                string strGender = PR_Utility.ParseString(dict, "gender");

                // age_range, cover and location are nested objects. They are kept whole as
                // Hashtables in the profile, and minAgeRange copies only the age range's min
                // value.
                Hashtable ageRange = PR_Utility.ParseHashtable(dict, "age_range");
                Hashtable coverPhoto = PR_Utility.ParseHashtable(dict, "cover");
                Hashtable location = PR_Utility.ParseHashtable(dict, "location");
                int iMinAge = PR_Utility.ParseInt(ageRange, "min");

                // The profile is serialized with toJson and sent with the registration, so these
                // keys make up the payload.
                Hashtable profile = new Hashtable();
                profile.Add("id", strFBID);
                profile.Add("name", strFullName);
                profile.Add("email", strEmailAddress);
                profile.Add("birthday", strBirthday);
                profile.Add("gender", strGender);
                profile.Add("age_range", ageRange);
                profile.Add("minAgeRange", iMinAge);
                profile.Add("location", location);
                profile.Add("cover", coverPhoto);

                DateTime dtBirth;
                int iAge = 0;
                // Age stays 0 when the birthday is missing or DateTime.TryParse rejects it.
                // Otherwise elapsed days are divided by 365 and floored: 10,000 days gives 27.39,
                // so 27.
                if (DateTime.TryParse(strBirthday, out dtBirth))
                {
                    //No leap year this time
                    iAge = Mathf.FloorToInt((float)new TimeSpan(DateTime.UtcNow.Ticks - dtBirth.Ticks).TotalDays / 365);
                    Debug.Log("Age : " + iAge);
                }

                profile.Add("age", iAge);

                PR_User user = new PR_User();

                // AuthenticateWithFacebook always gets a non-empty email. When none was shared,
                // one is built from the Facebook id and a fixed domain.
                if (string.IsNullOrEmpty(strEmailAddress))
                {
                    strEmailAddress = strFBID + "@facebookmail.com";
                }
                // callbackProfile receives the HTTP status code of this registration.
                user.AuthenticateWithFacebook(strEmailAddress, iAge, strFBID, profile.toJson(), callbackProfile);

                //Getting the friends list for for the first time and caching it.
                instance.StartCoroutine(RetrieveFriendsList());

                // Both friend-list coroutines are started on the scene instance because this
                // static callback cannot start coroutines itself. They need an AldaRex present in
                // the scene.
                instance.StartCoroutine(RetrieveInvitableFriendsList());
            }
        }

        static int callbackProfile(int statusCode)
        {

            // The busy indicator is hidden first on every status. 200 fires the registered event
            // and 403 reports an existing user. Any other code, such as 0 or 500, shows a generic
            // error. The return value is always 0.
            BusyIndicatorBox.instance.Hide();
            switch ((HttpStatusCode)statusCode)
            {
                case HttpStatusCode.OK:
                {
                    PR_Events.FireUserRegisteredEvent(true);
                    break;
                }
                case HttpStatusCode.Forbidden:
                {
                    UI_MessageBox.instance.Show(null, "Warning!", "User already exist!", MessageBoxType.OK);
                    break;
                }
                default:
                {
                    UI_MessageBox.instance.Show(null, "Error!", "Something wrong while registration", MessageBoxType.OK);
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the value cast to string, or an empty string when the key is absent. A stored
        /// null comes back as null, and a non-string value makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private static string getDataValueForKey(Dictionary<string, object> dict, string key)
        {
            object val;
            if (dict.TryGetValue(key, out val))
            {
                return (string)val;
            }
            return "";
        }

        private void InitCallback()
        {
            // Runs once FB.Init completes. Activation is signalled only on success, and a failure
            // is only logged.
            if (FB.IsInitialized)
            {
                // Signal an app activation App Event
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }
        #endregion
        /// <summary>
        /// Holds comma-joined friend ids with a trailing comma: ids 11 and 22 give "11,22,". It is
        /// rebuilt from empty on each RetrieveFriendsList run and copied to PR_Profile.FriendIDs on
        /// success.
        /// </summary>
        public static string strFriendsList = string.Empty;
        public static IEnumerator RetrieveFriendsList()
        {
            ArrayList friendsList = new ArrayList();
            // Cleared before the login check, so a call made while logged out also leaves it
            // empty.
            strFriendsList = string.Empty;

            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Getting friends list");
            }
            // Goes on when the SDK reports a login, or when a current token with a non-empty token
            // string exists.
            if (!FB.IsLoggedIn && (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString)))
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Facebook is not logged in yet.");
                }
                yield break;
            }

            // The Graph request is made directly with WWW and carries the token in the query
            // string. The debug log prints the URL without the token.
            string strURL = string.Format("https://graph.facebook.com/me/friends?access_token={0}", AccessToken.CurrentAccessToken.TokenString);
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("https://graph.facebook.com/me/friends");
            }
            WWW www = new WWW(strURL);

            // Suspends the coroutine until the request has completed or failed.
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Friends list retrieved");
                }
                Hashtable jsonResponse;
                // MiniJSONL decodes the response into Hashtables. The friends sit in the data
                // array, and each entry is wrapped in PR_FacebookFriend to read its id and name.
                jsonResponse = (MiniJSONL.jsonDecode(www.text)) as Hashtable;

                ArrayList friendsData = PR_Utility.ParseArrayList(jsonResponse, "data");

                foreach (Hashtable keyData in friendsData)
                {
                    PR_FacebookFriend fbFriend = new PR_FacebookFriend(keyData);

                    friendsList.Add(fbFriend.id);
                    strFriendsList = strFriendsList + fbFriend.id + ",";
                    if (!PR_Config.bReleaseVersion)
                    {
                        Debug.Log("New Friend list added : " + fbFriend.name);
                    }

                }
                // PR_Profile is updated only on success. After a network error the stored value is
                // left as it was, while strFriendsList is already empty.
                PR_Profile.FriendIDs = AldaRex.strFriendsList;
            }
            else
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Error while getting the friends list : " + www.error);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as RetrieveFriendsList against the invitable_friends edge, capped
        /// at 200 entries by the limit parameter. It builds a local comma-joined list with a
        /// trailing comma and stores it in PR_Profile.InvitableFriendIDs, without logging each
        /// friend.
        /// </summary>
        public static IEnumerator RetrieveInvitableFriendsList()
        {
            ArrayList friendsList = new ArrayList();
            string strInvitableList = string.Empty;

            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("Getting friends list");
            }
            if (!FB.IsLoggedIn && (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString)))
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Facebook is not logged in yet.");
                }
                yield break;
            }

            //https://graph.facebook.com/{user_id}/invitable_friends
            string strURL = string.Format("https://graph.facebook.com/me/invitable_friends?limit=200&access_token={0}", AccessToken.CurrentAccessToken.TokenString);
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log("https://graph.facebook.com/me/invitable_friends?limit=200");
            }
            WWW www = new WWW(strURL);

            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Invitable Friends list retrieved");
                }
                Hashtable jsonResponse;
                jsonResponse = (MiniJSONL.jsonDecode(www.text)) as Hashtable;

                ArrayList friendsData = PR_Utility.ParseArrayList(jsonResponse, "data");

                foreach (Hashtable keyData in friendsData)
                {
                    PR_FacebookFriend fbFriend = new PR_FacebookFriend(keyData);

                    friendsList.Add(fbFriend.id);
                    strInvitableList = strInvitableList + fbFriend.id + ",";
                }
                PR_Profile.InvitableFriendIDs = strInvitableList;
            }
            else
            {
                if (!PR_Config.bReleaseVersion)
                {
                    Debug.Log("Error while getting the friends list : " + www.error);
                }
            }
        }
       

        /// <summary>
        /// Sets Time.timeScale to 0 while the SDK hides the game and to 1 when the game is shown
        /// again. It restores 1, not any earlier value.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                // Pause the game - we will need to hide
                Time.timeScale = 0;
            }
            else
            {
                // Resume the game - we're getting focus again
                Time.timeScale = 1;
            }
        }
    }
}
