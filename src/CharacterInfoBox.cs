/*
 * Singleton HUD box that, in the code here, only shows itself through the base box. This class
 * never reads or writes txtInfo or bInviting.
 */
using UnityEngine;
using AldaRex;

public class CharacterInfoBox : HUDBox
{
    public static CharacterInfoBox instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(CharacterInfoBox)) as CharacterInfoBox;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static CharacterInfoBox s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtInfo;

    bool bInviting = false;

    public override void Show()
    {
        base.Show();
    }
}
