/*
 * Shows the account profile by re-authenticating with the credentials kept on MelriviaUserProfile
 * each time the box opens. The response is handled through Loom on the main thread. There, a
 * success code stores the user JSON and fills the name and username fields, while email and points
 * are fixed values. Back returns to Box_EarnFreeCoins, and the download button opens an external
 * page.
 */
using System.Collections;
using UnityEngine;
using Facebook.MiniJSON;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;
using RestSharp;

public class Box_MelriviaProfile : HUDBox
{
    static Box_MelriviaProfile s_Instance = null;
    public static Box_MelriviaProfile instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (Box_MelriviaProfile)FindObjectOfType(typeof(Box_MelriviaProfile));
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");

                }
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtName;
    public FontSelector txtEmail;
    public FontSelector txtUsername;
    public FontSelector txtMelriviaPoints;

    public UI_Button btnDownload;

    protected override void Started()
    {
        btnDownload.AddEventListener(base.gameObject, "onDownload", "onSelectionChanged");
    }

    public override void Show()
    {
        base.Show();
        BusyIndicatorBox.instance.Show();

        MelriviaUser melriviaUser = new MelriviaUser();
        // The credentials come from MelriviaUserProfile, which the registration box fills before
        // opening this one.
        melriviaUser.Authenticate(MelriviaUserProfile.Username, MelriviaUserProfile.Password, callbackAuthenticate);
    }
    int callbackAuthenticate(IRestResponse response)
    {
        // UI work is queued onto the main thread through Loom; the method itself returns 0
        // straight away.
        Loom.QueueOnMainThread(() =>
        {
            BusyIndicatorBox.instance.Hide();

            // A non-OK status only hides the busy indicator; the fields keep their previous
            // values.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Hashtable rObject = (Hashtable)MiniJSONL.jsonDecode(response.Content);
                string message = PR_Utility.ParseString(rObject, "message");
                // "010" is the success code, the same one the registration callback treats as
                // success.
                if (message == "010")
                {
                    // Stores the user JSON on MelriviaUserProfile; the displayed fields are then read
                    // back through MelriviaUser.User.
                    MelriviaUserProfile.User = PR_Utility.ParseHashtable(rObject, "user").toJson();

                    txtName.Text = MelriviaUser.User.full_name;
                    txtEmail.Text = "N/A";
                    txtUsername.Text = MelriviaUser.User.user_name;
                    txtMelriviaPoints.Text = "0";
                }
                else
                {
                    Debug.Log("Error : " + response.Content);
                }
            }
        });
        return 0;
    }

    protected override void onBack()
    {
        // Acts only while the box is active.
        if (bActive == true)
        {
            Hide();

            Box_EarnFreeCoins.instance.Show();
        }
    }

    void onDownload()
    {
        // Opens a fixed external link in the platform browser.
        Application.OpenURL("http://bit.ly/download_melrivia_android");
    }
}
