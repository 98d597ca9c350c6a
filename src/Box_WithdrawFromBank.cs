/*
 * Lets the player move coins or gems out of the bank in steps of 50. Show picks the currency,
 * reads the bank balance and sets the slider range. onSliderChanged turns slider steps into an
 * amount and previews the balance left. onExchange hides the box and sends the withdrawal, and
 * callbackExchange reports the server's answer.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class Box_WithdrawFromBank : HUDBox
{
    public static Box_WithdrawFromBank instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_WithdrawFromBank)) as Box_WithdrawFromBank;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static Box_WithdrawFromBank s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtBankMoney;
    public FontSelector txtAmountToExchange;

    public UI_Slider slider;
    public UI_Button btnExchange;

    public GameObject objCoins;
    public GameObject objGems;

    private int maxAmount;

    private bool isCoin = false;

    private int amountToExchange;

    private float exchangeRate = 1f;

    protected override void Started()
    {
        base.Started();
        btnExchange.AddEventListener(this.gameObject, "onExchange", "onSelectionChanged");
        slider.AddEventListener(this.gameObject, "onSliderChanged");
    }

    public void Show(bool isCoin = true)
    {
        base.Show();

        this.isCoin = isCoin;

        slider.slider.minValue = 0;

        objCoins.SetActive(false);
        objGems.SetActive(false);

        // Coins are the default; the gems branch below replaces this with the gem balance.
        maxAmount = (int)PR_Player.Player.bank_credits;

        if(!isCoin)
        {
            objGems.SetActive(true);
            maxAmount = (int)PR_Player.Player.bank_gems;
        }
        else
        {
            objCoins.SetActive(true);
        }

        txtBankMoney.SetText(maxAmount.ToString(), false);

        // Integer division sets the step count. A balance of 175 gives 3 steps, so at most 150 can
        // be withdrawn and the other 25 stays in the bank.
        slider.slider.maxValue = (maxAmount / 50);

        slider.slider.value = 0;

        amountToExchange = 0;

        txtAmountToExchange.SetText("0", false);
    }

    private void onSliderChanged(float val)
    {
        // Slider value 3 gives 150; the bank text then shows the balance minus that amount.
        amountToExchange = (int)( val * 50 );

        txtBankMoney.SetText((this.maxAmount - amountToExchange).ToString(), false);

        txtAmountToExchange.SetText(amountToExchange.ToString(), false);
    }

    public void onExchange()
    {
        // The box hides before the request is sent; the busy indicator stays up until
        // callbackExchange.
        Hide();

        BusyIndicatorBox.instance.ShowWithoutBackground();

        if (isCoin)
        {
            AldaRex.PR_Player.WithdrawlCreditsFromBank(amountToExchange, callbackExchange);
        }
        else
        {
            AldaRex.PR_Player.WithdrawlGemsFromBank(amountToExchange, callbackExchange);
        }
    }

    protected int callbackExchange(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int httpCode = -1;
            Hashtable htResult = PR_Resource.LoadData(www.text, out httpCode);

            // A reply that arrives without a transport error but carries a non-200 code shows the
            // raw response text as the error.
            if (httpCode == 200)
            {
               
                UI_MessageBox.instance.Show(null, "ID_Successful", "ID_SuccessfullyWithdrawled", MessageBoxType.OK);
            }
            else
            {
                UI_MessageBox.instance.Show(null, "ID_Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK, -1, false);
        }

        return 0;
    }
}
