/*
 * Gameplay HUD menu. It keeps run counters as public properties, zeroes them in Started, wires the
 * pause button and switches the mega mode background. Pausing destroys this menu and asks
 * MainMenuManager for the game selection box. Entering and leaving mega mode each start a
 * coroutine that fades Quad_Flash and then, half a second later, sets the sky image to red: opaque
 * on entry and fully transparent on exit.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.UI;
using AldaRex;

public class HUDMenu : Menu
{
    public float			MegaPoints { get; set; }

    public float			TotalDist { get; set;}
    public float			CurDist { get; set;}

    public float			TotalScores { get; set; }
    public float			TotalCoins { get; set; }
    public float			TotalAlienKilled { get; set; }
    public float			TotalGems { get; set; }

    public bool				bShowMenu { get; set; }

    public UI_Button		btnPause;
    public FontSelector		txtScores;
    public FontSelector		txtCoins;
    public FontSelector		txtGems;
    public FontSelector		txtMultiplier;

    public Image			megamodeSky;
    [SerializeField]
    GameObject				Quad_Flash;
    bool					bShowGameStats;
    bool					bShowStatus;
    Transform				megapointBar;
    float					megamodePoint = 1500.0f;

    private static HUDMenu	s_Instance = null;

    public static HUDMenu instance
    {
        // Finds the HUD in the scene on first use and caches it. It logs nothing when none is
        // found, so callers just get null.
        get 
        {
            if (s_Instance == null) 
            {
                s_Instance = FindObjectOfType(typeof(HUDMenu)) as HUDMenu;
            }
            return s_Instance;
        }
    }

    // Ensure that the instance is destroyed when the game is stopped in the editor.
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
	
    /*=======================================================*/
    /* MonoBehaviour Functions */
    /*=======================================================*/

    protected override void Started()
    {
        base.Started();

        this.TotalDist = 0.0f;
        this.CurDist = 0.0f;

        this.TotalScores = 0.0f;
        this.TotalCoins = 0;
        this.TotalGems = 0;
        this.MegaPoints = 0;

        btnPause.AddEventListener(gameObject, "onPause", "onSelectionChanged");
    }

    public override void SetupMenu()
    {
        base.SetupMenu();
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
    }

    private void onPause()
    {
        // The menu is destroyed before the selection box is created.
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.GameSelectionMenu);
    }

    public void ShowMegaModeBackground()
    {
        StartCoroutine(EnterMegamode());
    }

    public void HideMegaModeBackground()
    {
        StartCoroutine(ExitMegamode());
    }

    IEnumerator EnterMegamode()
    {
        TweenUtility.FadeObjectTo(Quad_Flash, 1.0f, LeanTweenType.easeOutQuart, 0.5f, 0.0f);
        // The 0.5 second wait matches the 0.5f passed to FadeObjectTo, so the sky changes once the
        // flash has run.
        yield return new WaitForSeconds(0.5f);
        megamodeSky.color = new Color(1, 0, 0, 1);
    }

    IEnumerator ExitMegamode()
    {
        TweenUtility.FadeObjectTo(Quad_Flash, 1.0f, LeanTweenType.easeOutQuart, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.5f);
        // Only the alpha differs from EnterMegamode: 0 hides the sky while keeping its red tint.
        megamodeSky.color = new Color(1, 0, 0, 0);
    }
}
