/*
 * Announces who won the bank and hides after two seconds. The message is worded for the local
 * player when they are the winner.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box_WonBank : HUDBox {

    public static Box_WonBank instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_WonBank)) as Box_WonBank;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static Box_WonBank s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public Text txtNewDealer;

    public void Show(PhotonPlayer winner)
    {
        base.Show();

        // Players are matched by UserId, not by name.
        if (winner.UserId == PhotonNetwork.player.UserId)
        {
            txtNewDealer.text = "You just won the bank.";
        }
        else
        {
            txtNewDealer.text = winner.name + " just won the bank!";
        }

        Invoke("Hide", 2f);
    }
}
