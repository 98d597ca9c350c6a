/*
 * Objective row that sets its title and description texts and then shows either the tick or the
 * cross, depending on CheckComplete for its index.
 */
using UnityEngine;
using AldaRex;

public class ObjectiveItem : MonoBehaviour
{
	public	UnityEngine.UI.Image	icon;

	public  FontSelector			txtTitle;
	public  FontSelector			txtDescription;

	public	GameObject				objTick;
	public	GameObject				objCross;

	int								achievementIndex;
	
	// Use this for initialization
	void Start () 
	{
	}

	public void Initialise(int index, string strTitleID, string strDescID)
	{
		txtTitle.SetText(strTitleID);
		txtDescription.SetText(strDescID);

		bool achievementComplete = CheckComplete(index);

		// After each call exactly one of objTick and objCross is active.
		if (achievementComplete)
		{
			objTick.gameObject.SetActive(true);
			objCross.gameObject.SetActive(false);
		}
		else
		{
			objTick.gameObject.SetActive(false);
			objCross.gameObject.SetActive(true);
		}
	}

	bool CheckComplete(int index)
	{ 
		bool completeDone = false;

		switch (index)
		{
			case 0:
			break;
			case 1:
			break;
			case 2:
			break;
			case 3:
			break;
			case 4:
			break;
			case 5:
			break;
			case 6:
			break;
		}

		return completeDone;
	}
}
