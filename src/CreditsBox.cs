/*
 * Singleton HUD box for credits. Its back handler only defers to the base box, so its only logic
 * of its own is the lazy scene lookup in instance.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using UnityEngine.SceneManagement;

public class CreditsBox : HUDBox
{
    public static CreditsBox instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(CreditsBox)) as CreditsBox;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static CreditsBox s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected override void onBack()
    {
        base.onBack();
    }
}
