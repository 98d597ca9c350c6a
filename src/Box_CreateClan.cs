/*
 * Clan creation box. The user types a name and a description, picks a logo in a separate box, and
 * presses create, which sends the request with the logo sprite's name and the configured fee. The
 * chosen logo arrives through the onClanLogoChanged event, which is subscribed only while the box
 * is enabled. A successful reply clears the name, opens the user's clan box and broadcasts
 * OnClanCreated. On failure the busy indicator is hidden and the reply or a connection error is
 * shown.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Box_CreateClan : HUDBox
{
    private static Box_CreateClan s_Instance = null;

    /// <summary>
    /// Cached after the first successful FindObjectOfType; a missing instance is logged and
    /// returned as null.
    /// </summary>
    public static Box_CreateClan instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CreateClan)) as Box_CreateClan;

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

    public Image imgIcon;
    public InputField inputFieldName;
    public InputField inputFieldDesc;
    public FontSelector txtGems;
    public UI_Button btnCreate;
    public UI_Button btnChooseLogo;

    /// <summary>
    /// Overwritten from the config's clan creation fee in Started, so a value set in the inspector
    /// is replaced. It is also the number that Show displays.
    /// </summary>
    public int requiredCredits;
    /// <summary>
    /// Selects the boolean passed with the fee to CreateNewClan.
    /// </summary>
    public bool bIsCredits;

    

    protected override void Started()
    {
        base.Started();
        requiredCredits = AldaRex.PR_Config.instance.clanCreationFees;
        btnCreate.AddEventListener(gameObject, "onCreate", "onSelectionChanged");
        btnChooseLogo.AddEventListener(gameObject, "onChooseLogo", "onSelectionChanged");
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
        // Removing a newly built delegate in OnScriptDisable works because delegates compare equal
        // by target and method. This keeps the enable/disable pair to one subscription.
        AldaRex.PR_Events.onClanLogoChanged += new Action<Sprite>(onClanLogoChanged);
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
        AldaRex.PR_Events.onClanLogoChanged -= new Action<Sprite>(onClanLogoChanged);
    }

    protected void onClanLogoChanged(Sprite newLogo)
    {
        imgIcon.sprite = newLogo;
    }

    /// <summary>
    /// Going back returns to the profile box.
    /// </summary>
    protected override void onBack()
    {
        base.onBack();
        Box_MoreProfile.instance.Show();
    }

    public override void Show()
    {
        base.Show();
        Debug.Log("Showing clan creating box");
        txtGems.SetText(requiredCredits.ToString(), false);
    }
    void onCreate()
    {
        // Only the name is required; an empty description is sent as it is.
        if (string.IsNullOrEmpty(inputFieldName.text))
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NeedToTypeClanName");
            return;
        }

        BusyIndicatorBox.instance.ShowWithoutBackground();
        if (bIsCredits)
        {
            // The logo is sent as the name of whatever sprite imgIcon currently holds.
            AldaRex.PR_Clan.CreateNewClan(inputFieldName.text, inputFieldDesc.text, imgIcon.sprite.name, requiredCredits, true, callbackClan);
        }
        else
        {
            AldaRex.PR_Clan.CreateNewClan(inputFieldName.text, inputFieldDesc.text, imgIcon.sprite.name, requiredCredits, false, callbackClan);
        }
    }
    void onChooseLogo()
    {
        // This box hides while the logo picker is open; the chosen logo reaches imgIcon only
        // through onClanLogoChanged.
        Hide();
        Box_ChooseClanLogo.instance.Show();
    }

    int callbackClan(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Hashtable result = AldaRex.PR_Resource.LoadData(www.text, out code);
            if (code == 200)
            {
                inputFieldName.text = string.Empty;
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_ClanCreated");
                Hide();
                Box_MyClan.instance.Show();
                // Tells other listeners, through the messenger, that a clan now exists.
                Messenger<bool>.Invoke("OnClanCreated", true);
            }
            else
            {
                BusyIndicatorBox.instance.Hide();
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError");
        }
        return 0;
    }
}
