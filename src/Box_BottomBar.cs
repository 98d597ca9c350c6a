/*
 * Runs the five-tab bottom navigation bar. Start wires each toggle to a handler by method name.
 * Each handler records its tab in bottomBarType, plays a popup sound, broadcasts
 * "TabButtonChanged" and shows the matching box. bottomBarType is the shared state that lets most
 * handlers ignore a repeat tap on the current tab. GoToStore and GoBackToMain let other boxes
 * switch tabs from code. Show and Hide only tween the bar's scale; they do not change which
 * buttons are interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Box_BottomBar : MonoBehaviour
{
    public UI_ToggleButton btnDailyQuests;
    public UI_ToggleButton btnChat;
    public UI_ToggleButton btnGame;
    public UI_ToggleButton btnStore;
    public UI_ToggleButton btnOthers;

    /// <summary>
    /// Tab currently open, starting as Game. onChat, onGame, onStore and onOthers return early when
    /// it already holds their own tab.
    /// </summary>
    private BottomBarType bottomBarType;

    // STATIC VARIABLES
    private static Box_BottomBar s_Instance = null;
    /// <summary>
    /// Finds the scene's Box_BottomBar on first access and caches it. If none is found it logs,
    /// returns null, and searches again on the next access.
    /// </summary>
    public static Box_BottomBar instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_BottomBar)) as Box_BottomBar;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Clearing the cache makes any later access search the scene again.
        s_Instance = null;
    }

    void Start()
    {
        // Because Game is the starting tab, a first tap on Game passes onGame's early return. It
        // only clears the promotion flags and plays the sound.
        bottomBarType = BottomBarType.Game;

        // Handlers are found by name on this GameObject, so each string must match a method name
        // below.
        btnDailyQuests.AddEventListener(this.gameObject, "onDailyQuests");
        btnChat.AddEventListener(this.gameObject, "onChat");
        btnGame.AddEventListener(this.gameObject, "onGame");
        btnStore.AddEventListener(this.gameObject, "onStore");
        btnOthers.AddEventListener(this.gameObject, "onOthers");
    }

    public void DeActivateButtons()
    {
        btnDailyQuests.SetInteractable(false);
        btnChat.SetInteractable(false);
        btnGame.SetInteractable(false);
        btnStore.SetInteractable(false);
        btnOthers.SetInteractable(false);
    }

    public void ActivateButtons()
    {
        btnDailyQuests.SetInteractable(true);
        btnChat.SetInteractable(true);
        btnGame.SetInteractable(true);
        btnStore.SetInteractable(true);
        btnOthers.SetInteractable(true);
    }

    public void Show()
    {
        // Scales to 1 over 0.5 s with OutQuart; Hide uses the same tween down to 0.8.
        transform.DOScale(1, 0.5f).SetEase(Ease.OutQuart);
    }

    public void Hide()
    {
        transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutQuart);
    }

    // Go back from any other buttons to Main Game
    public void GoBackToMain()
    {
        // Sets the Game toggle and then runs onGame directly. If the tab is already Game, this
        // only clears the promotion flags and plays the sound.
        btnGame.ToggleOnOff(true);
        onGame();
    }

    public void GoToStore(ShopItemType itemType)
    {
        // If the store is already open, it is not reopened, so itemType is ignored in that case.
        if (bottomBarType == BottomBarType.Store)
            return;

        // Set before the toggle, so that its own handler (onStore) does not open the store a second time.
        bottomBarType = BottomBarType.Store;
        btnStore.ToggleOnOff(true);

        Messenger<bool>.Invoke("TabButtonChanged", true);

        // Unlike onStore, this path plays no sound and passes itemType, so the shop opens on that
        // category, e.g. Cars from Box_BuyCars.onBuy.
        Box_Shop.instance.Show(itemType);
    }

    void onDailyQuests()
    {
        if (bottomBarType == BottomBarType.None)
            return;

        SoundManager.instance.PlaySFX(SFXType.SFX_PopupOpen, Vector3.zero);

        bottomBarType = BottomBarType.DailyQuest;
        Messenger<bool>.Invoke("TabButtonChanged", true);

        Box_DailyQuests.instance.Show();
    }

    void onChat()
    {
        if (bottomBarType == BottomBarType.Chat)
            return;

        SoundManager.instance.PlaySFX(SFXType.SFX_PopupOpen, Vector3.zero);

        bottomBarType = BottomBarType.Chat;
        Messenger<bool>.Invoke("TabButtonChanged", true);

        // Inside a Photon room the in-game chat box opens; outside one, the general chat box does.
        if (PhotonNetwork.room != null)
        {
            Box_IngameChat.instance.Show();
        }
        else
        {
            Box_Chat.instance.Show();
        }
    }

    void onGame()
    {
        // These flags are cleared on every call, before the early return, so even reselecting Game
        // resets them.
        GlobalVariables.usingFirstTimePromotion = false;
        GlobalVariables.usingSecondTimePromotion = false;

        SoundManager.instance.PlaySFX(SFXType.SFX_PopupOpen, Vector3.zero);

        if (bottomBarType == BottomBarType.Game)
            return;

        bottomBarType = BottomBarType.Game;
        Messenger<bool>.Invoke("TabButtonChanged", true);

        // First time login
        if (!GlobalVariables.bInGame && MainMenuManager.instance.curMenuType == MenuType.None)
        {
            // The main menu box is created only when not in a match and no menu is current.
            MainMenuManager.instance.CreateBox(MenuType.MainMenu);
        }
    }

    void onStore()
    {
        Debug.Log("onStore");

        if (bottomBarType == BottomBarType.Store)
            return;

        SoundManager.instance.PlaySFX(SFXType.SFX_PopupOpen, Vector3.zero);

        bottomBarType = BottomBarType.Store;
        Messenger<bool>.Invoke("TabButtonChanged", true);

        Box_Shop.instance.Show();
    }

    void onOthers()
    {
        if (bottomBarType == BottomBarType.Others)
            return;

        SoundManager.instance.PlaySFX(SFXType.SFX_PopupOpen, Vector3.zero);

        // lastMenu is reset each time the Others tab opens, before the profile box is shown.
        GlobalVariables.lastMenu = MenuType.None;

        bottomBarType = BottomBarType.Others;
        Messenger<bool>.Invoke("TabButtonChanged", true);

        Box_MoreProfile.instance.Show();
    }
}
