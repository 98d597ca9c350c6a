/*
 * Shows the player's clan panel with its logo, name, description, credits, gems, member count and
 * owner, and a set of buttons that depends on whether the player owns the clan. Show fetches clan
 * info from the server only until one load succeeds, which bInitialised records; the response
 * fills the panel and picks the owner or member buttons. Leaving and destroying first go through a
 * confirmation message box whose return code (1 or 2) comes back into onMessageBoxOKClicked, which
 * starts the server call. The leave and destroy callbacks clear bInitialised so the next Show
 * fetches again. Clan-created and clan-info-updated events also refresh the panel while the box is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using AldaRex;

public class Box_MyClan : HUDBox
{
    /// <summary>
    /// Cached scene instance, filled on the first access of the instance property.
    /// </summary>
    private static Box_MyClan s_Instance = null;

    public Image imgIcon;
    public FontSelector txtName;
    public FontSelector txtDescription;
    public FontSelector txtMembers;
    public FontSelector txtCredits;
    public FontSelector txtGems;
    public FontSelector txtOwner;

    public UI_Button btnChat;
    public UI_Button btnMembers;
    public UI_Button btnDonate;
    public UI_Button btnRequests;
    public UI_Button btnDistribute;
    public UI_Button btnLeave;
    public UI_Button btnDestroyClan;

    /// <summary>
    /// Set once clan info has loaded; while it is true, Show skips the request. Cleared after
    /// leaving or destroying the clan.
    /// </summary>
    bool bInitialised = false;

    public static Box_MyClan instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_MyClan)) as Box_MyClan;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    //==================================================================================================================================
    //==================================================================================================================================
    //============================= Private Function ===================================================================================
    //==================================================================================================================================
    //==================================================================================================================================
    protected override void Started()
    {
        // Each button calls the named method on this object; every button passes
        // "onSelectionChanged" as the second name.
        btnChat.AddEventListener(gameObject, "onChat", "onSelectionChanged");
        btnMembers.AddEventListener(gameObject, "onMembers", "onSelectionChanged");
        btnDonate.AddEventListener(gameObject, "onDonate", "onSelectionChanged");
        btnRequests.AddEventListener(gameObject, "onRequests", "onSelectionChanged");
        btnDistribute.AddEventListener(gameObject, "onDistribute", "onSelectionChanged");
        btnLeave.AddEventListener(gameObject, "onLeave", "onSelectionChanged");
        btnDestroyClan.AddEventListener(gameObject, "onDestroyClan", "onSelectionChanged");
    }

    protected override void onBack()
    {
        Hide();
        Box_MoreProfile.instance.Show();
    }

    public override void Show()
    {
        base.Show();

        // A request is made only for a player with a clan, and only until the first successful
        // load. The leave, requests and destroy buttons are hidden first, so they stay hidden
        // until callbackRequests knows the player's role.
        if (GlobalVariables.Player != null && GlobalVariables.Player.clan_id != string.Empty && !bInitialised)
        {
            btnRequests.gameObject.SetActive(false);
            btnLeave.gameObject.SetActive(false);
            btnDestroyClan.gameObject.SetActive(false);

            BusyIndicatorBox.instance.ShowWithoutBackground();
            // callbackRequests hides the busy indicator on every outcome.
            PR_Clan.GetClanInfo(callbackRequests);
        }
    }

    protected override void OnScriptEnable()
    {
        // OnScriptDisable removes these same handlers, so the box reacts to the events only while
        // enabled.
        Messenger<bool>.AddListener("OnClanCreated", OnClanCreated);
        PR_Events.onClanInfoUpdated += onClanInfoUpdated;
    }

    protected override void OnScriptDisable()
    {
        Messenger<bool>.RemoveListener("OnClanCreated", OnClanCreated);
        PR_Events.onClanInfoUpdated -= onClanInfoUpdated;
    }

    void OnClanCreated(bool val)
    {
        // Only an active box refetches; a hidden one loads on its next Show if bInitialised is
        // still false.
        if (gameObject.activeSelf)
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Clan.GetClanInfo(callbackRequests);
        }
    }

    void onClanInfoUpdated(PR_Clan clan)
    {
        // An update without a logo is treated as incomplete, so the full info is requested again
        // instead of drawing a blank logo.
        if (clan.logo_type == string.Empty)
        {
            PR_Clan.GetClanInfo(callbackRequests);
        }
        else
        {
            InitialiseClan(clan);
        }
    }

    //==========

    void InitialiseClan(PR_Clan clan)
    {
        imgIcon.sprite = IconManager.instance.GetClanLogoFromString(clan.logo_type);
        txtName.SetText(clan.name);
        txtDescription.SetText(clan.description);
        txtCredits.SetText(clan.credits.ToString());
        txtGems.SetText(clan.gems.ToString());
        // Shows the size of the members list; a list of 7 entries shows "7".
        txtMembers.SetText(clan.members.Count.ToString());
        txtOwner.SetText(clan.owner_name);
    }

    void onChat()
    {
        Hide();
        Box_ClanChat.instance.Show();
    }

    void onMembers()
    {
        Box_Members.instance.Show();
    }

    void onDonate()
    {
        Box_DonateToClan.instance.Show();
    }

    void onDistribute()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Clan.DistributeToClanMembers(callbackDistribute);
    }

    void onRequests()
    {
        Box_CheckClanRequests.instance.Show();
    }

    void onDestroyClan()
    {
        // Return code 2 is the value onMessageBoxOKClicked matches to call DestroyClan once the
        // player confirms.
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_ClanDestroyConfirm", MessageBoxType.OK_CANCEL, 2, true);
    }
    
    void onLeave()
    {
        // Return code 1 is the value onMessageBoxOKClicked matches to call LeaveClan.
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_ClanLeftConfirm", MessageBoxType.OK_CANCEL, 1, true);
    }

    //=====

    int callbackRequests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            // code stays -1 unless LoadJData sets it; any value other than 200 shows the raw
            // response text.
            JObject json = PR_Resource.LoadJData(www.text, out code);

            if (code == 200)
            {
                bInitialised = true;
                // Stores the raw clan JSON in the profile before the panel is redrawn.
                PR_Profile.Clan = json.ToString();
                PR_Clan clan = new PR_Clan(json);
                InitialiseClan(clan);

                // Owners get requests, destroy and distribute but no leave button; members get
                // only leave.
                if (PR_Clan.IsPlayerTheOwner)
                {
                    btnLeave.gameObject.SetActive(false);
                    btnRequests.gameObject.SetActive(true);
                    btnDestroyClan.gameObject.SetActive(true);
                    btnDistribute.gameObject.SetActive(true);
                }
                else
                {
                    btnLeave.gameObject.SetActive(true);
                    btnRequests.gameObject.SetActive(false);
                    btnDestroyClan.gameObject.SetActive(false);
                    btnDistribute.gameObject.SetActive(false);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
        }

        // The return value is always 0; results reach the player only through the UI.
        return 0;
    }

    int callbackDestroyClan(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JObject json = PR_Resource.LoadJData(www.text, out code);

            if (code == 200)
            {
                // Cleared so the next Show asks the server again instead of skipping the request.
                bInitialised = false;
                Hide();
                Box_CreateClan.instance.Show();
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_ClanDestroyMessage", MessageBoxType.OK, -1, true);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
        }

        return 0;
    }

    int callbackLeftClan(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JObject json = PR_Resource.LoadJData(www.text, out code);

            if (code == 200)
            {
                // Box_CreateClan is shown without hiding this box.
                bInitialised = false;
                Box_CreateClan.instance.Show();
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_ClanLeftMessage", MessageBoxType.OK, -1, true);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            // Code 1 here is the same code onMessageBoxOKClicked uses to start LeaveClan.
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    int callbackDistribute(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JObject json = PR_Resource.LoadJData(www.text, out code);

            if (code == 200)
            {
                // The response is parsed as a clan and redrawn, so the new totals show without a
                // separate GetClanInfo request.
                PR_Clan clan = new PR_Clan(json);
                InitialiseClan(clan);
                // Code 0 matches no branch in onMessageBoxOKClicked, so confirming this message
                // starts no further request.
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_ClanDistributeMessage", MessageBoxType.OK, 0, true);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
        }

        return 0;
    }

    //========== ON CLICK ==========

    void onMessageBoxOKClicked(int returnedCode)
    {
        // Confirmations are ignored while this box is inactive, so a message box still open after
        // navigating away starts no request.
        if (!gameObject.activeSelf)
        {
            return;
        }

        // Codes 0 and -1 from the result messages match neither branch and do nothing.
        if (returnedCode == 1)
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Clan.LeaveClan(callbackLeftClan);
        }
        else if (returnedCode == 2)
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Clan.DestroyClan(callbackDestroyClan);
        }
    }

}
