/*
 * Transfers coins or gems to the id given to Show. Show sizes two sliders from the current
 * balances and uses the player's role to decide whether amounts are typed or chosen with a slider.
 * The slider handlers write the resulting amount into the input fields, and the transfer buttons
 * read those fields and send the request. Both transfers share callbackTransfer, which clears the
 * fields and hides the box on code 200. While the box is enabled, the balance labels follow the
 * onPlayerRefresh event.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Box_CreditsTransfer : HUDBox
{
    private static Box_CreditsTransfer s_Instance = null;

    /// <summary>
    /// Cached after the first FindObjectOfType lookup; a missing instance is logged and comes back
    /// as null.
    /// </summary>
    public static Box_CreditsTransfer instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CreditsTransfer)) as Box_CreditsTransfer;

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

    public FontSelector txtCoins;
    public FontSelector txtGems;
    public InputField inputFieldCredits;
    public InputField inputFieldGems;
    public UI_Slider sliderCredits;
    public UI_Slider sliderGems;
    public UI_Button btnTransferCredits;
    public UI_Button btnTransferGems;

    private bool bUser;
    /// <summary>
    /// The target of both transfers, set by Show.
    /// </summary>
    private string id_to_transfer;

    public void Show(string id_to_transfer, bool bUser)
    {
        base.Show();

        // The balances are cast to int through long before clamping.
        int tmpCoin = (int)((long)AldaRex.PR_Player.Player.credits);
        int tmpGem = (int)((long)AldaRex.PR_Player.Player.gems);

        // The clamps bound the slider ranges. Coins go in steps of 1000 and gems in steps of 250,
        // so each range tops out at 20 steps: 20000 / 1000 = 20 and 5000 / 250 = 20.
        tmpCoin = Mathf.Clamp(tmpCoin, 20, 20000);
        tmpGem = Mathf.Clamp(tmpGem, 20, 5000);

        // E.g. 7500 coins gives 7 steps. 500 coins gives 0, which the clamp below lifts to 1, so
        // the slider always has at least one step.
        int creditsMaxVal = tmpCoin / 1000;
        sliderCredits.slider.minValue = 1;
        sliderCredits.slider.maxValue = Mathf.Clamp(creditsMaxVal, 1, 20);
        sliderCredits.slider.value = 1;

        // E.g. 3000 gems gives 12 steps of 250.
        int gemsMaxVal = tmpGem / 250;
        sliderGems.slider.minValue = 1;
        sliderGems.slider.maxValue = Mathf.Clamp(gemsMaxVal, 1, 20);
        sliderGems.slider.value = 1;

        this.id_to_transfer = id_to_transfer;
        this.bUser = bUser;

        // Fills the balance labels right away instead of waiting for the next refresh event.
        OnPlayerRefresh(true);

        string role = GlobalVariables.Player.role;

        sliderCredits.SetInteractable(false);
        sliderGems.SetInteractable(false);
        // options for only developer
        inputFieldCredits.interactable = false;
        inputFieldGems.interactable = false;

        // These three roles type any amount into the input fields and have the sliders locked.
        // Everyone else uses the sliders and cannot type.
        if (role == "admin" || role == "moderator" || role == "reseller")
        {
            inputFieldCredits.interactable = true;
            inputFieldGems.interactable = true;
        }
        else
        {
            sliderCredits.SetInteractable(true);
            sliderGems.SetInteractable(true);
        }
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
        AldaRex.PR_Events.onPlayerRefresh += new Action<bool>(OnPlayerRefresh);
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
        AldaRex.PR_Events.onPlayerRefresh -= new Action<bool>(OnPlayerRefresh);
    }

    void OnPlayerRefresh(bool val)
    {
        txtCoins.SetText(MyUtility.toShortCurrency(AldaRex.PR_Player.Player.credits, true));
        txtGems.SetText(MyUtility.toShortCurrency(AldaRex.PR_Player.Player.gems, true));
    }

    protected override void Started()
    {
        base.Started();
        btnTransferCredits.AddEventListener(gameObject, "onTransferCredits", "onSelectionChanged");
        btnTransferGems.AddEventListener(gameObject, "onTransferGems", "onSelectionChanged");

        sliderCredits.AddEventListener(gameObject, "onSliderChangedCredits");
        sliderGems.AddEventListener(gameObject, "onSliderChangedGems");
    }

    void onTransferCredits()
    {
        if (inputFieldCredits.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_SpecifyTransferAmount");
            return;
        }

        // The text comes from a slider handler or from typing. Zero or a negative number gets the
        // same warning as an empty field.
        int transferAmount = int.Parse(inputFieldCredits.text);
        if (transferAmount <= 0)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_SpecifyTransferAmount");
            return;
        }

        BusyIndicatorBox.instance.Show();
        AldaRex.PR_PlayerBase.TransferCredits(id_to_transfer, transferAmount, callbackTransfer);
    }

    void onTransferGems()
    {
        if (inputFieldGems.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_SpecifyTransferAmount");
            return;
        }

        int transferAmount = int.Parse(inputFieldGems.text);
        if (transferAmount <= 0)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_SpecifyTransferAmount");
            return;
        }

        BusyIndicatorBox.instance.Show();
        // The field is parsed a second time here, which gives the same value as transferAmount.
        AldaRex.PR_PlayerBase.TransferGems(id_to_transfer, int.Parse(inputFieldGems.text), callbackTransfer);
    }

    void onSliderChangedCredits(float val)
    {
        // The float is truncated before multiplying, e.g. a slider value of 3.7 becomes 3 and
        // yields 3000.
        inputFieldCredits.text = ((int)val * 1000).ToString();
    }

    void onSliderChangedGems(float val)
    {
        // E.g. a slider value of 4 yields 1000 gems.
        inputFieldGems.text = ((int)val * 250).ToString();
    }

    /// <summary>
    /// Clears both fields on success so that a reopened box starts empty. A non-200 reply shows the
    /// message taken out by LoadMessage rather than the raw body.
    /// </summary>
    int callbackTransfer(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Hashtable result = AldaRex.PR_Resource.LoadData(www.text, out code);
            if (code == 200)
            {
                inputFieldCredits.text = string.Empty;
                inputFieldGems.text = string.Empty;
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_TransferCompleted", MessageBoxType.OK, 0);
                Hide();
            }
            else
            {
                string message = AldaRex.PR_Resource.LoadMessage(www.text);
                UI_MessageBox.instance.Show(gameObject, "Error", message);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
        }
        return 0;
    }
}
