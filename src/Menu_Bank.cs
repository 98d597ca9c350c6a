/*
 * Shows the player's wallet and bank balances for coins and gems, and opens a password box for
 * entering the bank. The labels are filled once in SetupMenu and again on every player refresh
 * event while the script is enabled. Leaving returns to the social rooms menu when that is
 * recorded as the last menu, and to the main menu otherwise.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Bank : Menu
{
    #region PUBLIC_VARIABLES

    public FontSelector txtCoins;
    public FontSelector txtGems;

    public FontSelector txtAccountCoins;
    public FontSelector txtAccountGems;

    public UI_Button btnEnterBank;

    // UI...
    public GameObject boxBankOpened;

    #endregion PUBLIC_VARIABLES

    #region UNITY_CALLBACKS

    /// <summary>
    /// The button handler is named as a string and has to match the onEnterBank method.
    /// </summary>
    protected override void Started()
    {
        base.Started();

        // Listeners...
        btnEnterBank.AddEventListener(gameObject, "onEnterBank", "onSelectionChanged");
    }

    #endregion UNITY_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        // Reuses the event handler for the first draw; its argument is ignored.
        onPlayerRefresh(true);
    }

    #endregion PUBLIC_METHODS

    #region EVENT_CALLBACKS

    protected override void OnScriptEnable()
    {
        PR_Events.onPlayerRefresh += onPlayerRefresh;
    }

    protected override void OnScriptDisable()
    {
        PR_Events.onPlayerRefresh -= onPlayerRefresh;
    }

    void onPlayerRefresh(bool val)
    {
        txtCoins.SetText(MyUtility.toShortCurrency(GlobalVariables.Player.credits, true), true);
        txtGems.SetText(MyUtility.toShortCurrency(GlobalVariables.Player.gems, true), true);

        txtAccountCoins.SetText(MyUtility.toShortCurrency(GlobalVariables.Player.bank_credits, true), true);
        txtAccountGems.SetText(MyUtility.toShortCurrency(GlobalVariables.Player.bank_gems, true), true);
    }

    #endregion EVENT_CALLBACKS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        DestroyMenu();

        // Any value of lastMenu other than SocialRoomsMenu leads back to the main menu.
        if (GlobalVariables.lastMenu == MenuType.SocialRoomsMenu)
        {
            MainMenuManager.instance.CreateBox(MenuType.SocialRoomsMenu);
        }
        else
        {
            MainMenuManager.instance.CreateBox(MenuType.MainMenu);
        }
    }

    void onEnterBank()
    {
        // An empty password means none has been set yet, so the set-password box opens; any other
        // value, including null, opens the enter-password box.
        if (GlobalVariables.Player.bank_password == string.Empty)
        {
            Box_BankSetPassword.instance.Show(gameObject);
        }
        else
        {
            Box_BankEnterPassword.instance.Show(gameObject);
        }
    }

    #endregion BUTTON_CALLBACKS
}
