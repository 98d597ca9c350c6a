/*
 * Tells the player how far they are from claiming a gift by showing the gift's minimum requirement
 * and two progress lines.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_GiftPointsNeeded : HUDBox
{
    private static Box_GiftPointsNeeded s_Instance = null;

    public FontSelector txtDesc;
    public FontSelector txtCoins;
    public FontSelector txtGifts;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_GiftPointsNeeded instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_GiftPointsNeeded)) as Box_GiftPointsNeeded;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    #region Initialisation
    public void Show(PR_Gift gift)
    {
        base.Show();

        // The localised text receives the gift's required_credits as its first format argument.
        string _claimableMinimumText = string.Format(Localisation.instance.GetText("ID_ClaimableMinimumAmount"), gift.required_credits);
        txtDesc.SetText(_claimableMinimumText, false, ELanguage.None, false);
        // Progress reads as current over required, so 350 credits against a gift that needs 1000
        // shows as 350 / 1000.
        txtCoins.SetText(string.Format("{0} / {1}", GlobalVariables.Player.credits, gift.required_credits), false, ELanguage.None, false);
        // Gift points are read from the player's custom_data under gift_points and compared
        // against the same required_credits as the credits line.
        txtGifts.SetText(string.Format("{0} / {1}", GlobalVariables.Player.custom_data.ParseInt("gift_points"), gift.required_credits), false, ELanguage.None, false);
    }
    #endregion
}
