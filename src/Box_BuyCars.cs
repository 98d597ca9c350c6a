/*
 * A HUD box whose Started wires the previous, next and buy buttons to handlers by name, passing
 * "onSelectionChanged" as a second argument. Pressing Buy hides this box and hands control to the
 * bottom bar's store tab. callbackUpdateCredits parses a server reply and reports failures in a
 * message box.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store page for cars; the navigation handlers are empty, and Buy opens the shop's cars.
/// </summary>
public class Box_BuyCars : HUDBox
{
    public UI_Button btnPrevious;
    public UI_Button btnNext;
    public UI_Button btnBuy;

    public FontSelector txtTitle;
    public FontSelector txtDescription;
    public FontSelector txtCost;
    public GameObject objCoin;
    public GameObject objGem;

    // STATIC VARIABLES
    private static Box_BuyCars s_Instance = null;
    public static Box_BuyCars instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_BuyCars)) as Box_BuyCars;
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
        btnPrevious.AddEventListener(this.gameObject, "onPrevious", "onSelectionChanged");
        btnNext.AddEventListener(this.gameObject, "onNext", "onSelectionChanged");
        btnBuy.AddEventListener(this.gameObject, "onBuy", "onSelectionChanged");
    }

    public override void Show()
    {
        base.Show();
    }

    protected override void onBack()
    {
        base.onBack();
    }

    void onPrevious()
    {

    }

    void onNext()
    {

    }

    void onBuy()
    {
        // Hides first, then switches tabs. If the bar is already on the store tab, the shop is not
        // reopened.
        Hide();
        Box_BottomBar.instance.GoToStore(ShopItemType.Cars);
    }

    /// <summary>
    /// AldaRex callback update coins
    /// </summary>
    int callbackUpdateCredits(WWW www)
    {
        // An empty error means a reply arrived, and the code from LoadData decides the outcome. On
        // 200 nothing further happens; any other code shows the raw reply text.
        if (string.IsNullOrEmpty(www.error))
        {
            int resultCode = -1;

            var result = AldaRex.PR_Resource.LoadData(www.text, out resultCode);

            if (resultCode == 200)
            {
            }
            else
            {
                UI_MessageBox.instance.Show(this.gameObject, "Error", www.text);
            }
        }
        else
        {
            // Only this connection-error branch hides the busy indicator.
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        // The return value is 0 on every path.
        return 0;
    }
}
