/*
 * A short-lived message box that sets its text, shows itself and hides itself 3 seconds later.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class ToastBox : HUDBox
{
    #region Singleton
    static ToastBox s_Instance = null;

    public static ToastBox instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(ToastBox)) as ToastBox;
                if (s_Instance == null)
                    Debug.Log("Could not locate an ToastBox object. \n You have to have exactly one ToastBox in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion
    public FontSelector txtToast;

    public void Show(string strText, bool bLocalise = false)
    {
       if( txtToast){
            txtToast.SetText(strText, true);
        }
        Show();
        // Cancelling every pending invoke means a new toast restarts the 3-second timer. It also
        // drops the MakeActive call that Show has just scheduled.
        CancelInvoke();
        Invoke("Hide", 3f);
    }
   
}
