/*
 * A one-button box: accepting records on the profile that the terms were shown, then hides the
 * box.
 */
using UnityEngine;
using AldaRex;

public class Box_TermsAndConditions : HUDBox
{

	public static Box_TermsAndConditions instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_TermsAndConditions)) as Box_TermsAndConditions;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static Box_TermsAndConditions s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

    public UI_Button btnAccept;

    protected override void Started()
    {
        base.Started();

        btnAccept.AddEventListener(this.gameObject, "onAccept", "onSelectionChanged");
    }

    void onAccept()
    {
        // The acceptance is stored on the profile; the box itself keeps no record of it.
        PR_Profile.IsTermsAndConditionsShowed = true;
        this.Hide();
    }

}
