/*
 * Converts gems into coins at a configured rate. Show reads the rate and sets a slider whose steps
 * are 100 gems each, bounded by the player's gem balance clamped to 4000. Moving the slider
 * updates the gem and coin amounts. onExchange sends the chosen gems and the rate through
 * PR_Player.ExchangeGemsToCredits, and callbackExchange reports the outcome in a message box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_ExchangeWithCoins : HUDBox {

	public Text txtCoins;
	public Text txtGems;
    public Text txtExchangeRate;
	public UI_Slider slider;
    public UI_Button btnExchange;
    /// <summary>
    /// Gems-to-coins rate from MyConfigurationsManager, reloaded on every Show; it is 1.0 until the
    /// first Show.
    /// </summary>
    private float exchangeRate = 1.0f;

    private static Box_ExchangeWithCoins s_Instance=null;
    public static Box_ExchangeWithCoins instance {
        get {
            if(s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(Box_ExchangeWithCoins)) as Box_ExchangeWithCoins;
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
        exchangeRate = MyConfigurationsManager.instance.GetExchangeRateFromGemsToCoins();

        if((long)PR_Player.Player.gems < 10)
        {
            UI_MessageBox.instance.Show(this.gameObject,"Warning!","You need at least 10 gems in your account in order to to exchange with gems",MessageBoxType.OK,-1);
            Hide();
        }
        int maxGems = (int)(long)PR_Player.Player.gems;
        // The clamp keeps the slider within 40 steps: 2350 gems gives a maximum of 23, so at most
        // 2300 gems.
        maxGems = Mathf.Clamp(maxGems, 1, 4000);
        slider.slider.maxValue = (maxGems / 100);
        slider.slider.minValue = 1;
        slider.slider.value = 1;

        // The rate text shows what 10 gems buy: rate 1.5 gives "15".
        txtExchangeRate.text = "Exchange Rate 10 gems = "+ (exchangeRate*10)+" coins";
        txtCoins.text = ((int)(10 * exchangeRate)).ToString();
    }

	void onSliderChanged(float val)
	{
		// The gem amount uses the truncated step, while the coin amount is truncated only after
		// the rate is applied. Step 3 at rate 1.25 shows 300 gems and 375 coins.
		txtGems.text = ((int)val*100)+"";
		txtCoins.text = ((int)(val*100*exchangeRate))+"";
	}

	public void onExchange()
	{
        // The box hides before the request is sent; only callbackExchange shows the outcome.
        this.Hide();
        BusyIndicatorBox.instance.Show();
        PR_Player.ExchangeGemsToCredits((long)slider.Value*100,exchangeRate,callbackExchange);
	}
    protected int callbackExchange(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            Hashtable ht = PR_Resource.LoadData(www.text, out responseCode);
            if (responseCode == 200)
            {
                UI_MessageBox.instance.Show(null, "Successful", "We've successfully exchanged the gems to the coins!", MessageBoxType.OK);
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
