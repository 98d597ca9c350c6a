/*
 * Hub menu of extra destinations: the coin and gem store pages, private rooms, the boss fight box,
 * the leaderboard and help. Each handler destroys this menu first and then opens its target. The
 * coin and gem labels are filled once in SetupMenu.
 */
using UnityEngine;

public class Menu_MoreRooms : Menu
{
    #region PUBLIC_VARIABLES

    public FontSelector txtCoins;
    public FontSelector txtGems;
    public UI_Button btnCoins;
    public UI_Button btnGems;
    public UI_Button btnPrivateRoom;
    public UI_Button btnBossFight;
    public UI_Button btnAwards;
    public UI_Button btnHelp;

    #endregion PUBLIC_VARIABLES

    #region UNITY_CALLBACKS

    /// <summary>
    /// Handlers are named as strings and must match the method names below.
    /// </summary>
    protected override void Started()
    {
        base.Started();

        // Listeners...
        btnCoins.AddEventListener(gameObject, "onCoins", "onSelectionChanged");
        btnGems.AddEventListener(gameObject, "onGems", "onSelectionChanged");
        btnPrivateRoom.AddEventListener(gameObject, "onPrivateRoom", "onSelectionChanged");
        btnBossFight.AddEventListener(gameObject, "onBossFight", "onSelectionChanged");
        btnAwards.AddEventListener(gameObject, "onAwards", "onSelectionChanged");
        btnHelp.AddEventListener(gameObject, "onHelp", "onSelectionChanged");
    }

    #endregion UNITY_CALLBACKS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        // Updating the coins and gems...
        txtCoins.SetText(GlobalVariables.Player.credits.ToString(), true);
        txtGems.SetText(GlobalVariables.Player.gems.ToString(), true);
    }

    #endregion PUBLIC_METHODS

    #region CALLBACKS

    void onCoins()
    {
        DestroyMenu();
        // Opens the store on its coins page through the bottom bar.
        Box_BottomBar.instance.GoToStore(ShopItemType.Coins);
    }

    void onGems()
    {
        DestroyMenu();
        Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
    }

    void onPrivateRoom()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.PrivateRoomsMenu);
    }

    void onBossFight()
    {
        DestroyMenu();
        // The boss fight is shown as a box rather than created as a menu.
        Box_BossFight.instance.Show();
    }

    void onAwards()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.LeaderboardMenu);

        // Records this menu in GlobalVariables.lastMenu after the leaderboard is created.
        // Menu_Bank.onBack reads this field, and for this value it falls back to the main menu.
        GlobalVariables.lastMenu = MenuType.MoreRoomsMenu;
    }

    void onHelp()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.HelpMenu);
    }

    #endregion
}
