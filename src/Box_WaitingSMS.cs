/*
 * A waiting popup shown while gems are expected to arrive. Its back button shrinks away and
 * returns after 7 seconds, and the box closes itself after 10. Closing records the current gem
 * count, refreshes the player data, and reports any increase.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using DG.Tweening;
using Newtonsoft.Json.Linq;

public class Box_WaitingSMS : HUDBox {
    #region Singleton
    static Box_WaitingSMS s_Instance = null;

    public static Box_WaitingSMS instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(Box_WaitingSMS)) as Box_WaitingSMS;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    long oldGems;

    public override void Show()
    {
        base.Show();

        // Both tweens start at once. The second tween's 7-second delay brings the button back,
        // reaching full size at 7.5 seconds.
        btnBack.transform.DOScale(0f, 0.5f).SetEase(Ease.OutQuart);
        btnBack.transform.DOScale(1f, 0.5f).SetEase(Ease.OutQuart).SetDelay(7);
        Invoke("onBack", 10f);
    }

    protected override void onBack()
    {
        base.onBack();

        // The snapshot is taken before the refresh so the callback can compare the gem count
        // against it.
        oldGems = (long)GlobalVariables.Player.gems;
        PR_Player.RefreshPlayerData(callBackRefresh);
    }

    protected int callBackRefresh(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int statusCode = -1;
            JObject jData = PR_Resource.LoadJData(www.text, out statusCode);

            if (statusCode == 200)
            {
                // The difference from the snapshot taken in onBack is the amount shown. Zero or a
                // drop shows no message.
                long diff = (long)GlobalVariables.Player.gems - oldGems;
                if (diff > 0)
                {
                    UI_MessageBox.instance.Show(gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_GemsAddeed"), diff));
                }
            }
            else
            {
                // A non-200 status shows an out-of-sync warning with no listener. A network error
                // shows nothing.
                UI_MessageBox.instance.Show(null, "ID_Warning", "ID_OutOfSync", MessageBoxType.OK, 1, true);
            }
        }

        return 0;
    }


}
