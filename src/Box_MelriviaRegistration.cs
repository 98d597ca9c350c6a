/*
 * Collects sign-up details, validates them locally and sends a registration request, then turns
 * the server's message code into an error box or a success path. Started loads a list of states,
 * each with its own divisions, from a JSON text asset, and picking a state refills the division
 * dropdown. onRegister also saves the username and password on MelriviaUserProfile. On success the
 * box grants 500 coins and opens Box_MelriviaProfile, which signs in with those saved credentials.
 */
using System.Collections;
using UnityEngine;
using Facebook.MiniJSON;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;
using RestSharp;

public class Box_MelriviaRegistration : HUDBox
{
    /// <summary>
    /// Cached singleton, filled lazily by the getter and cleared on quit.
    /// </summary>
    static Box_MelriviaRegistration s_Instance = null;
    public static Box_MelriviaRegistration instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (Box_MelriviaRegistration)FindObjectOfType(typeof(Box_MelriviaRegistration));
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

    public UnityEngine.TextAsset configMelriviaStates;
    public InputField txtName;
    public InputField txtUsername;
    public InputField txtPhone;
    public InputField txtPassword;
    public InputField txtPasswordCofirm;
    public UI_Button btnRegister;
    public Toggle toggleMale;
    public Toggle toggleFemale;
    public UI_Dropdown dropDownDay;
    public UI_Dropdown dropDownMonth;
    public UI_Dropdown dropDownYear;
    public UI_Dropdown dropDownState;
    public UI_Dropdown dropDownDivision;
    /// <summary>
    /// Decoded state list: each entry is a Hashtable whose "divisions" value is an array of names,
    /// in the same order as the dropDownState options.
    /// </summary>
    ArrayList melriviaStateData;

    protected override void Started()
    {
        btnRegister.AddEventListener(base.gameObject, "onRegister", "onSelectionChanged");
        dropDownState.AddEventListener(base.gameObject, "onStateChanged");

        // Parsed once at start; onStateChanged needs this list, so Started must run first.
        melriviaStateData = (ArrayList)MiniJSONL.jsonDecode(configMelriviaStates.text);
    }
    protected override void onBack()
    {
        if (bActive == true)
        {
            Hide();

            // Back goes to the main menu when the player came from the login menu and to the
            // dashboard otherwise.
            if (GlobalVariables.lastMenu == MenuType.LoginMenu)
            {
                MainMenuManager.instance.CreateBox(MenuType.MainMenu);
            }
            else
            {
                Box_Dashboard.instance.Show();
            }
        }
    }
    void onStateChanged()
    {
        // The state's dropdown index is used directly as the list index, so option i must be entry
        // i of the config; e.g. index 2 loads entry 2's "divisions".
        ArrayList a = (ArrayList)((Hashtable)melriviaStateData[dropDownState.Value])["divisions"];
        dropDownDivision.SetNewValues(a.toList<string>());
        Debug.Log(dropDownState.Value);
    }
    void onRegister()
    {
        // Checks run in order and stop at the first failure: empty text fields, password mismatch,
        // location, date of birth, then day-in-month.
        if (string.IsNullOrEmpty(txtName.text) || string.IsNullOrEmpty(txtUsername.text) || string.IsNullOrEmpty(txtPhone.text) || string.IsNullOrEmpty(txtPassword.text) || string.IsNullOrEmpty(txtPasswordCofirm.text))
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_FieldValidation", MessageBoxType.OK, 0, true);
            return;
        }
        if (txtPassword.text != txtPasswordCofirm.text)
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_PasswordValidation", MessageBoxType.OK, 0, true);
            return;
        }
        // Index 0 of each dropdown counts as nothing chosen.
        if (dropDownState.Value == 0 || dropDownDivision.Value == 0)
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_LocationValidation", MessageBoxType.OK, 0, true);
            return;
        }
        if (dropDownDay.Value == 0 || dropDownMonth.Value == 0 || dropDownYear.Value == 0)
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_DOBValidation", MessageBoxType.OK, 0, true);
            return;
        }

        MelriviaUser melriviaUser = new MelriviaUser();
        melriviaUser.full_name = txtName.text;
        melriviaUser.user_name = txtUsername.text;
        melriviaUser.phone = txtPhone.text;
        melriviaUser.hashed_password = txtPassword.text;

        // Any state other than toggleMale on, including neither toggle on, is sent as "Female".
        if (toggleMale.isOn)
            melriviaUser.gender = "Male";
        else
            melriviaUser.gender = "Female";

        int birthDay = dropDownDay.Value;
        int birthMonth = dropDownMonth.Value;
        // The year comes from the option text while day and month use the index, so those
        // dropdowns' index must equal the calendar number. An impossible date such as 31 February
        // is rejected with the date warning.
        int birthYear = int.Parse(dropDownYear.Option.text);
        // E.g. day 29, month 2, year 2001: DaysInMonth returns 28, so the date warning shows; with
        // year 2000 it returns 29 and passes. int.Parse above throws if the year option text is
        // not a number.
        if (birthDay > System.DateTime.DaysInMonth(birthYear, birthMonth))
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_DOBValidation", MessageBoxType.OK, 0, true);
            return;
        }
        System.DateTime dob = new System.DateTime(birthYear, birthMonth, birthDay);
        // DateTime.ToString uses the current culture's format, so the text sent depends on the
        // device locale.
        melriviaUser.dob = dob.ToString();
        melriviaUser.access_token = string.Empty;
        // Sent as "state|division" from the option texts, e.g. "A|B".
        string state = string.Format("{0}|{1}", dropDownState.Text, dropDownDivision.Text);
        melriviaUser.current_city = state;
        // Saved before the request so Box_MelriviaProfile can authenticate with them after a
        // successful registration.
        MelriviaUserProfile.Username = txtUsername.text;
        MelriviaUserProfile.Password = txtPassword.text;

        BusyIndicatorBox.instance.Show();

        melriviaUser.Register(callbackRegister);
    }
    /// <summary>
    /// Returns 0 at once; the outcome is handled later in the queued action.
    /// </summary>
    int callbackRegister(IRestResponse response)
    {
        Loom.QueueOnMainThread(() =>
        {
            BusyIndicatorBox.instance.Hide();
            Debug.Log("Return : " + response.Content);

            if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Hashtable rObject = (Hashtable)MiniJSONL.jsonDecode(response.Content);
                string message = PR_Utility.ParseString(rObject, "message");
                // Codes 001, 005, 007 and 008 map to localized error boxes; any other code apart
                // from "010" shows nothing beyond hiding the busy indicator.
                switch (message)
                {
                    case "001":
                        UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_InvalidPhoneNo", MessageBoxType.OK, 1, true);
                        break;
                    case "005":
                        UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_InvalidUsername", MessageBoxType.OK, 1, true);
                        break;
                    case "007":
                        UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_InvalidPassword", MessageBoxType.OK, 1, true);
                        break;
                    case "008":
                        UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_AccountAlreadyExisted", MessageBoxType.OK, 1, true);
                        break;
                    // Register Success
                    case "010":
                        // The success box passes text already resolved through Localisation, with
                        // the final flag false, while the error boxes pass ID keys with true.
                        UI_MessageBox.instance.Show(gameObject,
                            Localisation.instance.GetText("ID_Congratulations"),
                            string.Format(Localisation.instance.GetText("ID_CoinsAdded"), 500),
                            MessageBoxType.OK, 1, false);
                        txtName.text = string.Empty;
                        txtUsername.text = string.Empty;
                        txtPhone.text = string.Empty;
                        txtPassword.text = string.Empty;
                        txtPasswordCofirm.text = string.Empty;

                        // The 500 credited here matches the amount shown in the message above.
                        PR_PlayerBase.AddCredits(500L, "coins", "xavey", null);

                        // Opening the profile box starts its own authentication with the
                        // credentials saved in onRegister.
                        Hide();
                        Box_MelriviaProfile.instance.Show();

                        AnalyticsManager.instance.AddGalnevioProfileCreated();

                        break;
                }
            }
            else
            {
                // Non-OK statuses show the raw response body as the error text.
                UI_MessageBox.instance.Show(gameObject, "Error!", response.Content, MessageBoxType.OK, 1, false);
            }
        });
        return 0;
    }

    /// <summary>
    /// Treats a non-empty access_token as success: it stores the returned user JSON and moves to
    /// the profile box, while an empty token shows the raw response.
    /// </summary>
    int callbackAuthenticate(IRestResponse response)
    {
        Loom.QueueOnMainThread(() =>
        {
            BusyIndicatorBox.instance.Hide();
            Debug.Log("Authentication return : " + response.Content);

            if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Hashtable rObject = (Hashtable)MiniJSONL.jsonDecode(response.Content);
                string token = PR_Utility.ParseString(rObject, "access_token");
                if (!string.IsNullOrEmpty(token))
                {
                    MelriviaUserProfile.User = PR_Utility.ParseHashtable(rObject, "user").toJson();

                    Debug.Log("Hiding the registration box and loading profile box");
                    Hide();
                    Box_MelriviaProfile.instance.Show();
                }
                else
                {
                    UI_MessageBox.instance.Show(gameObject, "Error!", response.Content, MessageBoxType.OK, 1, false);
                }
            }
        });
        return 0;
    }
}
