/*
 * Bet panel for a Photon card round. Show bounds a slider by the smaller of the room's bank money
 * and the player's credits, in steps of GlobalVariables.MinBetAmount capped at 50 steps, and marks
 * the player active. onSliderChanged turns the step into betMoney, capped by the credits left.
 * onPlaceBet deducts betMoney from the Photon Money property, reports the spend to the server and
 * publishes the bet. onFold marks the player inactive and sets betMoney to -1. Both hide the box,
 * which stops the network timer, and schedule PlcaeBetDelay after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

using AldaRex;

public class Box_CardBet : HUDBox
{
    public Text txtBetMoney;
    public UI_Slider slider;

    public UI_Button btnPlaceBet;
    public UI_Button btnFold;

    bool bIsTimerStarted;

    /// <summary>
    /// Credits for the pending bet: a multiple of MinBetAmount after slider changes, and -1 after a
    /// fold.
    /// </summary>
    int betMoney;

    PR_Player player = null;

    // STATIC VARIABLES
    private static Box_CardBet s_Instance = null;
    public static Box_CardBet instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CardBet)) as Box_CardBet;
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

    protected override void Started()
    {
        base.Started();

        btnPlaceBet.AddEventListener(this.gameObject, "onPlaceBet", "onSelectionChanged");
        btnFold.AddEventListener(this.gameObject, "onFold", "onSelectionChanged");

        slider.AddEventListener(this.gameObject, "onSliderChanged");
    }

    public override void Show()
    {
        base.Show();

        slider.slider.minValue = 1;

        int bankMoney = PhotonUtility.GetRoomProperties<int>(PhotonEnums.Room.BankMoney);
        if (bankMoney <= 0) // slider won't work
            bankMoney = 0;

        // These two clamps leave both values at min(credits, bank). For example, a bank of 5000
        // with 3000 credits gives 3000.
        int playerMoney = (int)GlobalVariables.Player.credits;
        if (playerMoney > bankMoney)
            playerMoney = bankMoney;

        player = GlobalVariables.Player;

        if (playerMoney <= bankMoney)
            bankMoney = playerMoney;

        slider.slider.minValue = 0;
        // Slider counts bet steps, not credits. With 3000 available and MinBetAmount 100 the
        // maximum is 30; 8000 would give 80, capped to 50. Integer division drops remainders, and
        // MinBetAmount must be non-zero.
        slider.slider.maxValue = bankMoney / (int)GlobalVariables.MinBetAmount;
        if (slider.slider.maxValue >= 50)
            slider.slider.maxValue = 50;

        // Starts at one step when anything can be bet, otherwise at zero.
        if (bankMoney <= 0)
        {
            slider.slider.value = 0;
        }
        else
        {
            slider.slider.value = 1;
        }

        // Text and betMoney come from the same step. The credits-left cap of onSliderChanged is
        // not applied here.
        txtBetMoney.text = ((int)slider.Value * (int)GlobalVariables.MinBetAmount).ToString();
        betMoney = (int)slider.Value * (int)GlobalVariables.MinBetAmount;

        // Active for this round but not yet committed to the next; onPlaceBet later sets
        // NextRoundIn to true.
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.Active, true);
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.NextRoundIn, false);
    }

    public override void Hide()
    {
        // Returns early when the box is not active, so the timer is stopped only once per showing.
        if (!bActive)
            return;

        base.Hide();

        // Stop Timer
        if (PhotonNetworkManager.instance != null)
        {
            PhotonNetworkManager.instance.StopTimer();
        }

        bIsTimerStarted = false;
    }

    void onSliderChanged(float val)
    {
        // The slider value is truncated to a whole step, then capped by credits left. For example,
        // step 7 at 100 is 700, but it shows 500 if only 500 remain.
        betMoney = (int)val * (int)GlobalVariables.MinBetAmount;

        int betLeftCredit = PlayerUtility.GetPlayerCreditsLeft();
        if (betMoney >= betLeftCredit)
            betMoney = betLeftCredit;

        txtBetMoney.text = betMoney.ToString();
    }

    /// <summary>
    /// bet_money: positive (int) / fold: -1
    /// </summary>
    public void onPlaceBet()
    {
        Hide();

        // Deducts from the Photon Money property straight away. On a 200 reply,
        // callbackUpdateCredits overwrites it with GlobalVariables.Player.credits.
        long playerMoney = PhotonUtility.GetPlayerProperties<long>(PhotonNetwork.player, PhotonEnums.Player.Money);

        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.Money, (playerMoney - betMoney));

        // The negative amount records the bet as a spend, tagged "place_bet" with the current game
        // type.
        PlayerUtility.AddCredits(-betMoney, "place_bet", GlobalVariables.gameType.ToString(), callbackUpdateCredits);

        PhotonUtility.SetPlayerPropertiesArray(PhotonNetwork.player,
            new string[] { PhotonEnums.Player.Active, PhotonEnums.Player.NextRoundIn, PhotonEnums.Player.CurBetMoney },
            new object[] { true, true, betMoney });

        // Invoke finds PlcaeBetDelay by name, so the string must match the method.
        Invoke("PlcaeBetDelay", 0.5f);
    }

    /// <summary>
    /// Place Bet
    /// </summary>
    void PlcaeBetDelay()
    {
    }

    public void onFold()
    {
        Hide();

        betMoney = -1;

        // Folding leaves the player out of this round and the next, and sends no server request.
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.Active, false);
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.NextRoundIn, false);

        Invoke("PlcaeBetDelay", 0.5f);
    }
    /// <summary>
    /// AldaRex callback update coins
    /// </summary>
    int callbackUpdateCredits(WWW www)
    {
        // On a 200 reply, Money is set from GlobalVariables.Player.credits; any failure is shown
        // with no owner object.
        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int resultCode = -1;

            var result = PR_Resource.LoadData(www.text, out resultCode);

            if (resultCode == 200)
            {
                PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.Money, (long)GlobalVariables.Player.credits);
            }
            else
            {
                UI_MessageBox.instance.Show(null, "Error", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error);
        }

        return 0;
    }
}
