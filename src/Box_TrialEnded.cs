/*
 * A popup that, when its enter button is pressed, hides itself and opens the full-version box.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using DG.Tweening;

public class Box_TrialEnded : HUDBox
{
	#region Singleton
    static Box_TrialEnded s_Instance = null;

    public static Box_TrialEnded instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(Box_TrialEnded)) as Box_TrialEnded;
                if (s_Instance == null)
                    Debug.Log("Could not locate an Box_TrialEnded object. \n You have to have exactly one Box_TrialEnded in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

	protected override void Started() {
		base.Started();
	}

	protected override void onEnter() {
        // base.onEnter raises onHUDClicked for any subscribers before this box hides and the
        // full-version box is shown.
        base.onEnter();
        Hide();
        Box_FullVersion.instance.Show();
    }
}
