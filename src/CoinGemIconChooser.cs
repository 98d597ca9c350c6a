/*
 * Shows either the coin or the gem icon according to GlobalVariables.bIsCoins. The choice is
 * rechecked on Start, on every enable, and whenever ResetIcons is called.
 */
using UnityEngine;

public class CoinGemIconChooser : MonoBehaviour
{
    public GameObject objCoin;
    public GameObject objGem;

    void Start()
    {
        ResetIcons();
    }

    void OnEnable()
    {
        ResetIcons();
    }

    public void ResetIcons()
    {
        // Both icons are hidden first, so exactly one ends up active.
        objCoin.SetActive(false);
        objGem.SetActive(false);
        if (GlobalVariables.bIsCoins)
            objCoin.SetActive(true);
        else
            objGem.SetActive(true);
    }
}
