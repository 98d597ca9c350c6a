/*
 * Shows how many referral coins and gems the player can claim, and lets them claim one currency at
 * a time. On refresh it asks PR_Referral for a brief; callbackBrief stores the credits and gems
 * counts, redraws the labels and reapplies whichever currency toggle is selected. The toggles set
 * claimType, which onClaim sends to the server. callbackReferalPoint then zeroes the matching
 * count and redraws, so the Claim button turns off once both counts are zero.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_Referral_Claims : DashboardBox {

    public FontSelector 	txtCoins;
    public FontSelector 	txtGems;
    public FontSelector 	txtClaimAmount;

    public UI_Button		btnClaim;
    public UI_ToggleButton 	toggleCoin;
    public UI_ToggleButton 	toggleGems;

    /// <summary>
    /// Counts from the latest referral brief. Both start at 0, so the labels read zero and the
    /// Claim button is disabled until the first brief arrives.
    /// </summary>
    private int         claimableCoins;
    private int         claimableGems;
    /// <summary>
    /// Holds either "coin" or "gem". It picks which balance onClaim requests and which count is
    /// zeroed after a successful claim.
    /// </summary>
    private string      claimType = "coin";

    #region Singleton
    private static Box_Referral_Claims s_Instance = null;
    public static Box_Referral_Claims instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Referral_Claims)) as Box_Referral_Claims;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    
	void OnApplicationQuit () 
    {
		s_Instance = null;
	}

    #endregion Singleton

    #region PR_Channel Functions

    /// <summary>
    /// Hooks up the two toggles and the Claim button, then selects coins, so claimType is "coin"
    /// before any toggle is pressed.
    /// </summary>
    void Start()
    {
        toggleCoin.AddEventListener(gameObject, "onCoins");
        toggleGems.AddEventListener(gameObject, "onGems");
        btnClaim.AddEventListener(gameObject, "onClaim");

        onCoins();
    }

    protected override void onRefresh() 
    {
        // Skips the brief request while the inherited bCanInitialise flag is false.
        if (!bCanInitialise) return;

        BusyIndicatorBox.instance.ShowWithoutBackground();
        // Draws the labels from the current counts straight away; the server values replace them
        // once callbackBrief runs.
        AssignInfo();

        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Referral.GetReferralBrief(callbackBrief);
    }

	void AssignInfo()
	{
        txtCoins.SetText(Localisation.instance.GetText("ID_Coins") + " : " + claimableCoins);
        txtGems.SetText(Localisation.instance.GetText("ID_Gems") + " : " + claimableGems);
	
        // The button is enabled while either count is positive. For example, 0 coins and 3 gems
        // keeps it enabled even when coins are selected, and the claim then sends "coin".
        if (claimableCoins <= 0 && claimableGems <= 0)
        {
            btnClaim.SetInteractable(false);
        }
        else
        {
            btnClaim.SetInteractable(true);
        }
	}
    #endregion PR_Channel Functions

    #region UI functions
    /// <summary>
    /// Called from the coin toggle, from Start and after each brief, so the summary line shows the
    /// latest coin count.
    /// </summary>
    void onCoins()
    {
        claimType = "coin";
        txtClaimAmount.SetText("You\'ll receive " + claimableCoins + " coins");
    }

    void onGems()
    {
        claimType = "gem";
        txtClaimAmount.SetText("You\'ll receive " + claimableGems + " gems");
    }

    void onClaim()
    {
        BusyIndicatorBox.instance.Show();
        PR_Referral.ClaimAllReferralPoints(claimType, callbackReferalPoint);
    }
    #endregion UI functions

    #region Callback 
    /// <summary>
    /// Handles the brief response. A transport error or a non-200 code shows an error box, a parse
    /// failure shows the exception message, and a response without a code field changes nothing. It
    /// returns 0 in every case.
    /// </summary>
    protected int callbackBrief(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                JObject json = JObject.Parse(www.text);
                if (json["code"] != null)
                {
                    int result = PR_Utility.ParseInt(json, "code");
                    if (result == 200)
                    {
                        claimableCoins = PR_Utility.ParseInt(json, "credits");
                        claimableGems = PR_Utility.ParseInt(json, "gems");

                        AssignInfo();

                        // Rebuilds the summary line for the currency currently selected, using the
                        // newly received count.
                        if (claimType == "coin")
                        {
                            onCoins();
                        }
                        else if (claimType == "gem")
                        {
                            onGems();
                        }
                    }
                    else
                    {
                        UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK);
                    }
                }
            }
            catch(Exception e)
            {
                UI_MessageBox.instance.Show(null, "Error", e.Message, MessageBoxType.OK);
            }
            
        }
        else
        {
            UI_MessageBox.instance.Show(null,  "Error", www.error, MessageBoxType.OK);
        }
        return 0;
    }

    /// <summary>
    /// Handles the claim response. On code 200 the success text is formatted with the count before
    /// that count is zeroed; for example, claiming 50 coins shows ID_CoinsAdded filled with 50,
    /// then sets claimableCoins to 0, and AssignInfo redraws the labels and button.
    /// </summary>
    protected int callbackReferalPoint(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int resultCode = -1;
            // LoadJData reports the server's result code through resultCode, and that code alone
            // decides success here.
            JObject obj = PR_Resource.LoadJData(www.text, out resultCode);
            if (resultCode == 200)
            {
                string title = Localisation.instance.GetText("ID_Successful");
                string message = string.Format(Localisation.instance.GetText("ID_CoinsAdded"), claimableCoins);
                if(claimType == "coin")
                {
                    message = string.Format(Localisation.instance.GetText("ID_CoinsAdded"), claimableCoins);
                    claimableCoins = 0;
                }
                else if(claimType == "gem")
                {
                    message = string.Format(Localisation.instance.GetText("ID_GemsAddeed"), claimableGems);
                    claimableGems = 0;
                }

                UI_MessageBox.instance.Show(null, title, message, MessageBoxType.OK);
                AssignInfo();
            }
            else
            {
                UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK);
        }
        return 0;
    }
    #endregion Callback
}
