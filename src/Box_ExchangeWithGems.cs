/*
 * Converts coins into gems at a rate from MyConfigurationsManager. Show sets a slider in steps of
 * 100 coins, bounded by the player's credits clamped to 4000, and writes a rate label per 10
 * coins. Moving the slider updates both amounts. onExchange sends the chosen coins through
 * PR_Player.ExchangeCreditsToGems, and callbackExchange shows the result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_ExchangeWithGems : HUDBox {

    public Text txtCoins;
    public Text txtGems;
    public Text txtExchangeRate;
    public UI_Slider slider;
    public UI_Button btnExchange;
    /// <summary>
    /// Coins-to-gems rate, reloaded on every Show.
    /// </summary>
    private float exchangeRate = 1.0f;

    private static Box_ExchangeWithGems s_Instance=null;
    public static Box_ExchangeWithGems instance {
        get {
            if(s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(Box_ExchangeWithGems)) as Box_ExchangeWithGems;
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

    // Use this for initialization
    protected override void Started () {
        base.Started();
        btnExchange.AddEventListener(this.gameObject,"onExchange","onSelectionChanged");
        slider.AddEventListener (this.gameObject, "onSliderChanged");
    }

    public override void Show()
    {
        base.Show();
        exchangeRate = MyConfigurationsManager.instance.GetExchangeRateFromCoinsToGems();

        if((long)PR_Player.Player.credits < 10)
        {
            UI_MessageBox.instance.Show(this.gameObject,"Warning!","You need at least 10$ in your account in order to to exchange with gems",MessageBoxType.OK,-1);
            Hide();
        }
        slider.slider.minValue = 1;
        int maxCoins = (int)(long)PR_Player.Player.credits;
        // Credits are clamped to 1..4000 before dividing by 100, so 950 coins gives a maximum of 9
        // steps.
        maxCoins = Mathf.Clamp(maxCoins, 1, 4000);
        slider.slider.maxValue = (maxCoins / 100);
        slider.slider.value = 1;
        // Labelled per 10 coins: rate 0.1 shows "1 gems".
        txtExchangeRate.text = "Exchange Rate 10 coins = "+ (exchangeRate*10) + " gems";
        txtGems.text = ((int)(10 * exchangeRate)).ToString();
    }

    void onSliderChanged(float val)
    {
        txtCoins.text = ((int)val*100)+"";
        // The gem amount is truncated after the rate is applied. Step 5 at rate 0.15 gives 500
        // coins and 75 gems.
        txtGems.text = ((int)(val*100*exchangeRate))+"";
    }

    public void onExchange()
    {
        this.Hide();
        BusyIndicatorBox.instance.Show();
        // slider.Value is cast to long before the multiply, so the request always carries whole
        // hundreds of coins.
        PR_Player.ExchangeCreditsToGems((long)slider.Value*100,exchangeRate,callbackExchange);
    }
    protected int callbackExchange(WWW www)
    {
        // Hidden first, so every outcome below closes the indicator.
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            Hashtable ht = PR_Resource.LoadData(www.text, out responseCode);
            if (responseCode == 200)
            {
                UI_MessageBox.instance.Show(null, "Successful", "We've successfully exchanged the coins to the gems!", MessageBoxType.OK);
            }
            else
            {
                UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK, -1);
        }
        return 0;

    }
}
