/*
 * Form for creating a private room whose bank is held in gems or coins, using the text typed in
 * inputFieldPassword. CheckBankType sizes the bank slider from half the player's balance.
 * onBankAmountChanged labels one slider step as 5 gems or 1000 credits. onCreateRoom requires the
 * balance to cover twenty times the chosen amount, then asks RoomInfoManager to create the room.
 * When Photon reports the room created or joined, onCreatedRoom closes the busy indicator and
 * returns to the private rooms menu; those subscriptions exist only while the script is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using AldaRex;

public class Box_CreateNewPrivateRoom : HUDBox
{
    public UI_ToggleButton toggleCoins;
    public UI_ToggleButton toggleGems;

    public UI_Button btnCreateRoom;
    public FontSelector txtBankAmount;
    public FontSelector txtMaxBetAmount;
    public UI_Slider sliderBankAmount;
    public UI_Slider sliderMaxBetAmount;

    public InputField inputFieldPassword;

    /// <summary>
    /// Bank currency: true means gems, and gems are the default.
    /// </summary>
    bool bGem = true;

    // STATIC VARIABLES
    private static Box_CreateNewPrivateRoom s_Instance = null;
    public static Box_CreateNewPrivateRoom instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CreateNewPrivateRoom)) as Box_CreateNewPrivateRoom;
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

        toggleCoins.AddEventListener(this.gameObject, "onToggleCoins");
        toggleGems.AddEventListener(this.gameObject, "onToggleGems");
        btnCreateRoom.AddEventListener(this.gameObject, "onCreateRoom", "onSelectionChanged");

        sliderBankAmount.AddEventListener(this.gameObject, "onBankAmountChanged");
    }

    protected override void OnScriptEnable()
    {
        // Both events go to onCreatedRoom, so joining through JoinRoom also closes this box while
        // it is active.
        Photon_Events.onCreatedRoom += onCreatedRoom;
        Photon_Events.onJoinedRoom += onCreatedRoom;
    }

    protected override void OnScriptDisable()
    {
        Photon_Events.onCreatedRoom -= onCreatedRoom;
        Photon_Events.onJoinedRoom -= onCreatedRoom;
    }

    public void JoinRoom(string roomName)
    {
        // The indicator stays up until onCreatedRoom hides it, which happens only while this box
        // is active.
        BusyIndicatorBox.instance.Show();
        PhotonNetwork.JoinRoom(roomName);
    }

    protected override void onBack()
    {
        // Back returns to the private rooms list rather than using the base behaviour.
        Hide();

        MainMenuManager.instance.CreateBox(MenuType.PrivateRoomsMenu);
    }

    public override void Show()
    {
        base.Show();

        CheckBankType();
    }

    void CheckBankType()
    {
        // Bank Amount
        int maxAmount = (int)GlobalVariables.Player.credits / 2;
        // Steps come from half the balance. For example, 50,000 credits give 25,000 / 1000 / 10 =
        // 2 steps, and 400 gems give 200 / 5 / 10 = 4. The result is clamped to 0..10.
        int curValue = maxAmount / 1000 / 10;
        if (bGem)
        {
            maxAmount = (int)GlobalVariables.Player.gems / 2;
            curValue = maxAmount / 5 / 10;
        }
        curValue = Mathf.Clamp(curValue, 0, 10);

        sliderBankAmount.slider.minValue = 1;
        sliderBankAmount.slider.maxValue = curValue;
        sliderBankAmount.slider.value = 0;
        // The label is refreshed directly for one step, or for 0 when the balance allows none.
        if (curValue >= 1)
            onBankAmountChanged(1);
        else
            onBankAmountChanged(0);
    }

    void onBankAmountChanged(float val)
    {
        // One step is 1000 credits or 5 gems, so 3 steps read 3000 or 15.
        int sliderValue = (int)(val * 1000);
        if (bGem)
            sliderValue = (int)(val * 5);
        txtBankAmount.SetText("Minimum : " + sliderValue.ToString());
    }

    void onToggleCoins()
    {
        bGem = false;

        CheckBankType();
    }

    void onToggleGems()
    {
        bGem = true;

        CheckBankType();
    }

    /// <summary>
    /// Create New Room
    /// </summary>
    void onCreateRoom()
    {
        int value = (int)(sliderBankAmount.slider.value * 1000);
        if (bGem)
            value = (int)(sliderBankAmount.slider.value * 5);
        // The balance must be at least twenty times the bank: 2 gem steps are 10 gems, which need
        // 200 gems.
        if ((bGem && GlobalVariables.Player.gems < value * 20) ||
            (!bGem && GlobalVariables.Player.credits < value * 20))
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_NotEnoughCredits", MessageBoxType.OK, -1, true);
            return;
        }

        int bankMoney = (int)(sliderBankAmount.Value * 1000);
        if (bGem)
            bankMoney = (int)(sliderBankAmount.Value * 5);

        string roomName = GlobalVariables.gameType.ToString() + "_";
        string password = roomName + Random.Range(1000, 9999);

        // The game type is fixed as SixAnimalsDice, and the typed text is passed as the password
        // along with the currency and bank.
        RoomInfoManager.instance.CreatePrivateRoom(GameType.SixAnimalsDice, password, bGem, bankMoney, inputFieldPassword.text);
    }

    void onCreatedRoom(bool val)
    {
        // Room events are ignored while the box is not active, so rooms joined elsewhere do not
        // trigger onBack.
        if (!bActive)
            return;

        BusyIndicatorBox.instance.Hide();

        onBack();
    }
}
