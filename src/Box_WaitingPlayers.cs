/*
 * Singleton HUD box shown while waiting for players. It adds nothing to the base box behaviour.
 * Its instance property finds the scene object on first use and caches it until application quit.
 */
using UnityEngine;

public class Box_WaitingPlayers : HUDBox
{

    public static Box_WaitingPlayers instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_WaitingPlayers)) as Box_WaitingPlayers;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static Box_WaitingPlayers s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public override void Show()
    {
        base.Show();
    }
}
