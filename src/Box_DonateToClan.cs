/*
 * Lets the player donate part of their gems and credits to their clan. Show caps each slider from
 * the player's balance, and moving a slider writes the chosen amount into the matching input
 * field. onDonate reads both fields and sends them through PR_Clan.DonateToClan. callbackDonate
 * closes the busy indicator; on a 200 response it rebuilds the clan from the reply, fires the clan
 * update event and hides the box.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using AldaRex;

public class Box_DonateToClan : HUDBox {

    private static Box_DonateToClan s_Instance=null;
    /// <summary>
    /// Finds the box in the scene on first use and caches it; when none exists it logs and returns
    /// null.
    /// </summary>
    public static Box_DonateToClan instance {
        get {
            if(s_Instance == null) {
                s_Instance =  FindObjectOfType(typeof (Box_DonateToClan)) as Box_DonateToClan;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    /// <summary>
    /// Drops the cached reference on quit, so the next lookup searches the scene again.
    /// </summary>
    void OnApplicationQuit() {
        s_Instance = null;
    }

    public InputField inputFieldGems;
    public InputField inputFieldCredits;
    public UI_Slider sliderGems;
    public UI_Slider sliderCoins;
    public UI_Button btnDonate;

    /// <summary>
    /// Step size of both sliders: one slider unit equals 500 gems or credits.
    /// </summary>
    private int offsetValue = 500;

    public override void Show()
    {
        base.Show();
        int maxGemValue = (int)(long)PR_Player.Player.gems;
        // Caps the donation at 5000. Integer division then gives whole steps: 2300 gems gives a
        // maximum of 4, so at most 2000 gems.
        if(maxGemValue > 5000)
            maxGemValue = 5000;
        sliderGems.slider.minValue = 0;
        sliderGems.slider.maxValue = maxGemValue / offsetValue;
        sliderGems.slider.value = 0;

        int maxCoinValue = (int)(long)PR_Player.Player.credits;
        if(maxCoinValue > 5000)
            maxCoinValue = 5000;
        sliderCoins.slider.minValue = 0;
        sliderCoins.slider.maxValue = maxCoinValue / offsetValue;
        sliderCoins.slider.value = 0;

    }

    protected override void Started()
    {
        base.Started();
        btnDonate.AddEventListener(this.gameObject, "onDonate", "onSelectionChanged");
        sliderGems.AddEventListener(this.gameObject, "onSliderGemsChanged");
        sliderCoins.AddEventListener(this.gameObject, "onSliderCreditsChanged");
    }
    void onDonate()
    {
        BusyIndicatorBox.instance.Show();
        int coins = int.Parse(inputFieldCredits.text);
        int gems = int.Parse(inputFieldGems.text);
        // The busy indicator is already shown, so it has to be hidden again before warning about
        // an empty donation.
        if(coins == 0 && gems == 0)
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "Warning", "You need to donate credits or gems!",MessageBoxType.OK,-1,false);
            return;
        }
        PR_Clan.DonateToClan(coins,gems,callbackDonate);
    }
    void onSliderGemsChanged(float val)
    {
        // The float is truncated to a whole step before the multiply, so slider value 3 writes
        // "1500".
        inputFieldGems.text = ((int)val*offsetValue).ToString();
    }
    void onSliderCreditsChanged(float val)
    {
        inputFieldCredits.text = ((int)val*offsetValue).ToString();
    }
    int callbackDonate(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error)) {
            int status = -1;
            JObject responseJData = PR_Resource.LoadJData(www.text, out status);
            // Only status 200 counts as success; any other status shows the raw response text and
            // keeps the box open.
            if (status == 200) {
                PR_Clan clan = new PR_Clan(responseJData);
                PR_Events.FireClanInfoUpdated(clan);
                UI_MessageBox.instance.Show(this.gameObject, "ID_Successful", "ID_ClanDonateSuccessful", MessageBoxType.OK, 1, true);
                this.Hide();
            } else {
                UI_MessageBox.instance.Show(this.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        } else {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);

        }
        return 0;
    }
}
