/*
 * Shows a single gift's name, price and code in three text fields, and keeps the gift on the box
 * once they are filled.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_GiftDetails : HUDBox
{
    private static Box_GiftDetails s_Instance = null;

    public FontSelector txtName;
    public FontSelector txtPrice;
    public FontSelector txtCode;

    private PR_Gift gift;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_GiftDetails instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_GiftDetails)) as Box_GiftDetails;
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

        // The gift is stored before the fields are written; each value goes through ToString and
        // is set with the same fixed SetText options.
        this.gift = gift;
        txtName.SetText(gift.name.ToString(), false, ELanguage.None, false);
        // The price is the gift amount followed by Ks, so an amount of 500 shows as 500Ks.
        txtPrice.SetText(gift.amount.ToString() + "Ks", false, ELanguage.None, false);
        txtCode.SetText(gift.gift_code.ToString(), false, ELanguage.None, false);
    }
    #endregion
}
