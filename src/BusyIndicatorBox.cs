/*
 * A busy overlay that can be shown in three ways: with its background, without it, or with a
 * status text. Each way schedules its own Hide after 10 seconds, while Hide(delay) hides after a
 * given wait instead. Pressing back broadcasts a BusyindicatorHide message.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using AldaRex;

public class BusyIndicatorBox : UI_BusyIndicator
{
    #region Singleton
    static BusyIndicatorBox s_Instance = null;

    public static BusyIndicatorBox instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(BusyIndicatorBox)) as BusyIndicatorBox;
                if (s_Instance == null)
                    Debug.Log("Could not locate an BusyIndicatorBox object. \n You have to have exactly one BusyIndicatorBox in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    public GameObject objBackground;
    public FontSelector txtStatus;
    
    public void ShowWithoutBackground()
    {
        base.Show();

        if (objBackground != null)
        {
            objBackground.SetActive(false);
        }

        // Hide calls scheduled by earlier shows stay pending, so the earliest of them closes the
        // box.
        Invoke("Hide", 10f);
    }

	public override void Show()
	{
		base.Show ();

        if (objBackground != null)
        {
            objBackground.SetActive(true);
        }

        Invoke("Hide", 10f);
    }

	public override void  Hide()
	{
		base.Hide ();
	}

	protected override void onBack()
    {
		base.onBack();

		// Listeners are told that the busy box was dismissed by the back action.
		Messenger<bool>.Invoke ("BusyindicatorHide", true);
    }
	
	
	/// <summary>
	/// This overload does not touch objBackground, so the background keeps whatever state the last
	/// show left it in.
	/// </summary>
	public void Show( string idStatus, bool bLocalise = true) {
		base.Show();

		txtStatus.SetText(idStatus, bLocalise);

		Invoke(  "Hide", 10f);
	}

	public void Hide( float delay)
	{
		// Runs on a coroutine, so the wait is measured in scaled game time.
		StartCoroutine ( HideWithDelay (delay));
	}

	IEnumerator HideWithDelay( float delay)
	{
		yield return new WaitForSeconds( delay);
		base.Hide ();
	}

	
}
