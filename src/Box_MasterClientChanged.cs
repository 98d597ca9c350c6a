/*
 * Shows a brief notice when the network master client changes. The text addresses the local player
 * if this client is now master and otherwise names the new master, and the box hides itself three
 * seconds later.
 */
using UnityEngine;
using AldaRex;
using DG.Tweening;
using UnityEngine.UI;

public class Box_MasterClientChanged : HUDBox
{
    /// <summary>
    /// Cached singleton, filled lazily by the getter and cleared on quit.
    /// </summary>
    static Box_MasterClientChanged s_Instance = null;
    public static Box_MasterClientChanged instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (Box_MasterClientChanged)FindObjectOfType(typeof(Box_MasterClientChanged));
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtName;

    public void Show(PhotonPlayer newMasterClient)
    {
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("You're now the master client!");
            txtName.SetText("You're now the master client!", false, ELanguage.None);
        }
        else
        {
            txtName.SetText(newMasterClient.name + " is now a new master client", false, ELanguage.None);
        }
        base.Show();
        // Invoke calls Hide by name after 3 seconds, so the notice closes without user input.
        Invoke("Hide", 3.0f);
    }
}
