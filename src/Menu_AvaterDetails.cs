/*
 * Shows one avater taken from GlobalVariables.avater, with its ownership state and price, and lets
 * the player buy it or make it the active one. CheckAvater hides every status marker and button,
 * then turns on the ones that match the player's owned list and the profile's current avater ID.
 * onUse and a successful purchase both call it again to redraw. The genericAvater display is
 * hidden on start and when leaving, and shown with the avater in SetupMenu.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class Menu_AvaterDetails : Menu
{
    #region PUBLIC_VARIABLES

    public GameObject objStatusBought;
    public GameObject objStatusUsing;
    public GameObject objStatusCost;
    public GameObject objCoin;
    public GameObject objGem;
    public UI_Button btnBuy;
    public UI_Button btnUse;
    public FontSelector txtTitle;
    public FontSelector txtAmount;
    public GenericAvater genericAvater;
    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    PR_Avater avater = null;

    #endregion PRIVATE_VARIABLES

    #region UNITY_CALLBACKS

    protected override void Started()
    {
        base.Started();

        // Listeners...
        btnBuy.AddEventListener(gameObject, "onBuy", "onSelectionChanged");
        btnUse.AddEventListener(gameObject, "onUse", "onSelectionChanged");

        // Hiding the background...
        genericAvater.Hide();
    }

    #endregion UNITY_CALLBACKS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        // Hiding the background...
        genericAvater.Hide();

        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.AvatersMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        // This menu depends on GlobalVariables.avater being set before it is created.
        avater = GlobalVariables.avater;
        CheckAvater();
        genericAvater.Show(avater);
    }

    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS

    void CheckAvater()
    {
        // Everything starts hidden, so each call redraws from scratch.
        objStatusBought.SetActive(false);
        objStatusUsing.SetActive(false);
        objStatusCost.SetActive(false);
        objCoin.SetActive(false);
        objGem.SetActive(false);

        btnBuy.gameObject.SetActive(false);
        btnUse.gameObject.SetActive(false);

        // For an owned avater, the use button appears only when it is not the current one, and the
        // status reads either using or bought.
        if (GlobalVariables.Player.avater_ids.Contains(avater.my_id))
        {
            if (PR_Profile.AvaterID != avater.my_id)
            {
                btnUse.gameObject.SetActive(true);
                btnUse.transform.localScale = Vector3.zero;
                // Scales up from zero to full size over 0.5 s, after a 0.5 s delay.
                btnUse.transform.DOScale(1f, 0.5f).SetEase(Ease.OutQuart).SetDelay(0.5f);
            }

            if (PR_Profile.AvaterID == avater.my_id)
            {
                objStatusUsing.SetActive(true);
            }
            else
            {
                objStatusBought.SetActive(true);
            }
        }
        else if (PR_Profile.AvaterID == string.Empty && avater.type == "Avater_006_Gatone")
        {
            // Assigning the gatone...
            objStatusUsing.SetActive(true);
        }
        else
        {
            // Reached when the avater is not owned and is not the Avater_006_Gatone case (shown as
            // in use while the profile has no avater ID). The price and the buy button are shown.
            objStatusCost.SetActive(true);

            btnBuy.gameObject.SetActive(true);
        }

        // Both prices are checked in turn. When gems and credits are both positive, both icons
        // show and the credit amount is the text left in txtAmount.
        if (avater.gems > 0)
        {
            objGem.SetActive(true);
            txtAmount.SetText(avater.gems.ToString());
        }

        if (avater.credits > 0)
        {
            objCoin.SetActive(true);
            txtAmount.SetText(avater.credits.ToString());
        }

        txtTitle.SetText(avater.title.ParseString("mm"), true);
    }

    /// <summary>
    /// Updates the profile locally before telling the server, and the server call passes no
    /// callback, so the redraw below does not wait for a reply.
    /// </summary>
    void onUse()
    {
        // Updating the profile...
        PR_Profile.AvaterID = avater.my_id;
        PR_Profile.Avater = avater.toJson();
        PR_Profile.AvaterURL = avater.content_url;

        // Updating the avater on server...
        PR_Avater.UpdatePlayerAvater(avater.my_id);

        CheckAvater();
    }

    void onBuy()
    {
        // Either currency is enough: a price of 100 gems with 150 gems owned passes even when the
        // player has no credits.
        if ((avater.gems > 0 && GlobalVariables.Player.gems >= avater.gems) || (avater.credits > 0 && GlobalVariables.Player.credits >= avater.credits))
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Avater.Buy(avater.my_id, callbackBuyAvater);
        }
        else
        {
            // Not enough currency.
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NotEnoughCredits", MessageBoxType.OK, -1, true);
        }
    }

    #endregion PRIVATE_METHODS

    #region CALLBACKS

    protected int callbackBuyAvater(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatusCode = -1;
            JObject data = PR_Resource.LoadJData(www.text, out nStatusCode);
            // Only an OK status triggers a redraw; any other outcome leaves the screen unchanged
            // and shows no message.
            if (nStatusCode == (int)System.Net.HttpStatusCode.OK)
            {
               CheckAvater();
            }
        }

        return 0;
    }

    #endregion CALLBACKS
}
