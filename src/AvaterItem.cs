/*
 * Shop entry for one avatar. Initialise hides every status and currency marker, then turns on one
 * of three statuses (using, bought or cost) and the price icon, and loads the title and icon. A
 * click stores the avatar in GlobalVariables.avater and sends this item to the parents.
 */
using UnityEngine;

public class AvaterItem : PoolObject
{
	public UI_Image imgIcon;
    public Sprite defaultSprite;
	public UI_Button btnItem;
	public GameObject objStatusBought;
	public GameObject objStatusUsing;
	public GameObject objStatusCost;
	public GameObject objCoin;
	public GameObject objGem;
	public FontSelector txtTitle;
	public FontSelector txtAmount;

	protected AldaRex.PR_Avater avater;

	protected override void Started ()
	{
		base.Started ();
		btnItem.AddEventListener (gameObject, "onItemClicked");
	}

	public void Initialise (AldaRex.PR_Avater avater)
	{
		this.avater = avater;

		objStatusBought.SetActive (false);
		objStatusUsing.SetActive (false);
		objStatusCost.SetActive (false);
		objCoin.SetActive (false);
		objGem.SetActive (false);

		// An owned avatar shows as in use when it matches the profile's current AvaterID;
		// otherwise it shows as bought.
		if (GlobalVariables.Player.avater_ids.Contains (avater.my_id))
		{
			if (AldaRex.PR_Profile.AvaterID == avater.my_id)
				objStatusUsing.SetActive (true);
			else
				objStatusBought.SetActive (true);
		} 
		else
		{
			// An unowned avatar of type Avater_006_Gatone counts as in use when the profile has an
			// empty AvaterID, and as bought otherwise. Every other unowned avatar shows its cost.
			if (AldaRex.PR_Profile.AvaterID == string.Empty && avater.type == "Avater_006_Gatone")
				objStatusUsing.SetActive (true);
            else if (AldaRex.PR_Profile.AvaterID != string.Empty && avater.type == "Avater_006_Gatone")
                objStatusBought.SetActive(true);
            else
                objStatusCost.SetActive(true);
		}

		if (avater.gems > 0)
		{
			objGem.SetActive (true);
			txtAmount.SetText (avater.gems.ToString ());
		}

		// Credits are checked after gems. When both are positive, both icons show and txtAmount
		// ends with the credits figure.
		if (avater.credits > 0)
		{
			objCoin.SetActive (true);
			txtAmount.SetText (avater.credits.ToString ());
		}

		txtTitle.SetText ( AldaRex.PR_Utility.ParseString (avater.title, "mm"), true );
		// The default sprite is assigned before the load, so it is what shows unless LoadImage
		// replaces it.
		imgIcon.AssignDefault(defaultSprite);
		imgIcon.LoadImage ( AldaRex.PR_Utility.ParseString(avater.images, "icon_url_300"));
	}

	void onItemClicked ()
	{
		GlobalVariables.avater = avater;
		SendMessageUpwards ("OnAvaterItemClicked", this, SendMessageOptions.DontRequireReceiver);
	}
}
