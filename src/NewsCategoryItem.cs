/*
 * Pooled toggle row for one news category. Initialise shows its title and current subscription
 * state. Pressing the button flips the user's subscription through PR_User and swaps the
 * add/remove icons and check mark to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsCategoryItem : PoolObject
{
	public UI_Button		btnCheck;
	
	public Text				txtName;
	public GameObject		objChecked;
	
	
	public GameObject iconAdd;
	public GameObject iconRemove;
	
	
	AldaRex.PR_NewsCategory	newsCategory;
	
	//=============================================================================
	#region UnityFunction
	
	protected override void Started () 
	{
		btnCheck.AddEventListener(this.gameObject, "onCheck", "onSelectionChanged");
	}

	#endregion
	
	public void Initialise(AldaRex.PR_NewsCategory newsCategory)
	{
		objChecked.SetActive(false);
		
		this.newsCategory = newsCategory;
		
		// The title comes from the "mm" entry of the category's title object.
		txtName.text = AldaRex.PR_Utility.ParseString(newsCategory.title, "mm");
		
		bool status = CheckStatus ();
		
		if (status)
		{
			iconAdd.gameObject.SetActive(false);
			iconRemove.gameObject.SetActive(true);
			objChecked.SetActive(true);
		}
		else
		{
			iconAdd.gameObject.SetActive(true);
			iconRemove.gameObject.SetActive(false);
			objChecked.SetActive(false);
		}
	}
	
	
	#region Callback Method
	
	void onCheck ()
	{
		// State is read fresh from PR_User on every press rather than from a cached flag, so the
		// toggle follows subscriptions changed elsewhere.
		if (CheckStatus ())
		{
			iconAdd.gameObject.SetActive(true);
			iconRemove.gameObject.SetActive(false);
			objChecked.SetActive(false);
			
			// The icons change before the unsubscribe call, so the row shows the new state at
			// once.
			AldaRex.PR_User.UnSubscribeNewsChannel (newsCategory.my_id);
		}
		else
		{
			iconAdd.gameObject.SetActive(false);
			iconRemove.gameObject.SetActive(true);
			objChecked.SetActive(true);
			
			AldaRex.PR_User.SubscribeNewsChannel (newsCategory.my_id);
		}
	}
	
	/// <summary>
	/// Needs newsCategory set by Initialise before it is called.
	/// </summary>
	bool CheckStatus ()
	{
		return AldaRex.PR_User.bSubscribedToNews (newsCategory.my_id);
	}
	#endregion
	
}
