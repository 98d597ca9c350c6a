/*
 * Lets the player pick a clan logo from one of two sprite sets and buy the second set. Each toggle
 * swaps the grid by despawning the current buttons and spawning one pooled button per sprite.
 * Buying chains two requests: the currency charge, then, on a 200 response, the pack item grant,
 * whose success hides the buy panel. While the script is enabled, a clan-logo-changed event closes
 * this box and returns to the clan creation box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_ChooseClanLogo : HUDBox
{
    /// <summary>
    /// Cached scene instance, filled lazily by the instance getter and reset on application quit.
    /// </summary>
    private static Box_ChooseClanLogo s_Instance = null;

    public UI_ToggleButton toggleDefault;
    public UI_ToggleButton togglePack01;
    public UI_Button btnBuyPack;

    public Sprite[] defaultLogos;
    public Sprite[] logoPack01;
    public RectTransform parentItems;

    /// <summary>
    /// Records which set is on display: "default" or "pack01".
    /// </summary>
    private string logo_type;

    public GameObject objBuyPack;
    public FontSelector txtFees;

    /// <summary>
    /// Shown in txtFees on every Show and sent negated when charging, so 50 is sent as -50.
    /// </summary>
    public int packPrice = 0;

    /// <summary>
    /// Picks the currency the pack is charged in: credits when true, gems otherwise.
    /// </summary>
    public bool bIsCredits = false;

    /// <summary>
    /// Holds the spawned logo buttons so the next set switch can despawn them.
    /// </summary>
    private ArrayList items = new ArrayList();

    public static Box_ChooseClanLogo instance
    { get {
            if (s_Instance == null)
            {
                // The scene search runs only while the cache is null; once found, later calls
                // return the cached object.
                s_Instance = FindObjectOfType(typeof(Box_ChooseClanLogo)) as Box_ChooseClanLogo;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        // Dropping the reference on quit stops the getter returning an object Unity is tearing
        // down.
        s_Instance = null;
    }

    protected override void Started()
    {
        base.Started();

        toggleDefault.AddEventListener(gameObject, "onDefault");
        togglePack01.AddEventListener(gameObject, "onPack01");

        btnBuyPack.AddEventListener(gameObject, "onBuyPack", "onSelectionChanged");

        // Fills the grid with the default set at start so the box never opens empty.
        onDefault();
    }

    public override void Show()
    {
        base.Show();
        // Refreshed on each Show so the label matches the current packPrice.
        txtFees.SetText(packPrice.ToString());
    }

    protected override void onBack()
    {
        base.onBack();

        Box_CreateClan.instance.Show();
    }

    //Events
    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();

        // Paired with the removal in OnScriptDisable, so logo changes are handled only while this
        // script is enabled.
        PR_Events.onClanLogoChanged += onClanLogoChanged;
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();

        PR_Events.onClanLogoChanged -= onClanLogoChanged;
    }

    protected void onClanLogoChanged(Sprite newLogo)
    {
        // Any logo change closes the picker, whichever sprite was chosen.
        onBack();
    }

    //Functions
    private void onDefault()
    {
        logo_type = "default";

        objBuyPack.SetActive(false);

        //Clear the current Items
        foreach (ClanLogoButton obj in items)
            obj.DeSpawn();
        // Despawning and clearing before spawning keeps only the chosen set in the grid; without
        // it both sets would pile up.
        items.Clear();

        foreach (Sprite logo in defaultLogos)
        {
            ClanLogoButton item = SpawnManager.instance.SpawnClanLogoButton();
            item.Initialise(logo);

            // Parenting with false keeps local values, which are then reset so the parent's layout
            // decides placement.
            item.transform.SetParent(parentItems, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            items.Add(item);
        }
    }

    private void onPack01()
    {
        // Ownership only toggles the buy panel; the pack's logos are listed whether bought or not.
        if (!PR_Player.Player.isClanIconPackBought("pack_01"))
        {
            objBuyPack.SetActive(true);
        }
        else
        {
            objBuyPack.SetActive(false);
        }

        logo_type = "pack01";

        //Clear the current Items
        foreach (ClanLogoButton obj in items)
            obj.DeSpawn();
        items.Clear();

        foreach (Sprite logo in logoPack01)
        {
            ClanLogoButton item = SpawnManager.instance.SpawnClanLogoButton();
            item.Initialise(logo);

            item.transform.SetParent(parentItems, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            items.Add(item);
        }
    }

    private void onBuyPack()
    {
        if (bIsCredits)
        {
            // A negative amount charges the player; both currencies share callBackUpdateCredits.
            PR_PlayerBase.AddCredits(-packPrice, "icon_pack", "pack_01", callBackUpdateCredits);
        }
        else
        {
            PR_PlayerBase.AddGems(-packPrice, "icon_pack", "pack_01", callBackUpdateCredits);
        }
    }

    protected int callBackUpdateCredits(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int code = -1;
            Hashtable data = PR_Resource.LoadData(www.text, out code);
            // The pack item is requested only after the charge returns code 200, so a failed
            // charge never grants the pack.
            if (code == 200)
            {
                string package_content = "pack_01";
                PR_Player.AddItem(package_content, "icon_pack", "pack_01", callBackBuyPack);
            }
            else
            {
                // A non-200 reply shows the raw response text.
                UI_MessageBox.instance.Show(null, "Warning!", www.text);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error);
        }

        return 0;
    }

    protected int callBackBuyPack(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            BusyIndicatorBox.instance.Hide();
            int code = -1;
            Hashtable data = PR_Resource.LoadData(www.text, out code);
            if (code == 200)
            {
                // Hides the buy panel once the pack item is recorded, so it cannot be bought again
                // from this view.
                objBuyPack.SetActive(false);
                UI_MessageBox.instance.Show(gameObject, "ID_Congratulations", "ID_ChatPackBought", MessageBoxType.OK, 0, true);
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
