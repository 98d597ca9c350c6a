/*
 * Asks the player to rate the app. Show opens the box only on every sixth call, and never once
 * AlreadyRated is set. Rate and Never both set AlreadyRated, and Rate also opens the store link.
 */
using UnityEngine;


using Profile = AldaRex.PR_Profile;


public class Box_Ratings : HUDBox {
	
	#region 	Singleton: Box_Ratings
	
	private static Box_Ratings 		s_Instance = null;
	
	public static Box_Ratings instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_Ratings)) as Box_Ratings;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an Box_Ratings object. \n You have to have exactly one Box_Ratings in the scene.");
				}
			}
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit() 
	{
		s_Instance = null;
	}
	
	#endregion //class-variables

	public FontSelector txtTitle;
	public UI_Button	btnRate;
	public UI_Button	btnNever;

	public GameObject	objCoin;
	public GameObject	objLike;

	protected override void Started ()
	{
		base.Started ();
		
		txtTitle.SetText (string.Format (Localisation.instance.GetText ("ID_RatingMessage"), 1000));
		
		btnRate.AddEventListener (gameObject, "onRate", "onSelectionChanged");
		btnNever.AddEventListener (gameObject, "onNever", "onSelectionChanged");
	}
	
	public override void Show()
	{
		// These objects are switched even on calls where the box stays closed.
		objCoin.gameObject.SetActive (true);
		objLike.gameObject.SetActive (false);

		// Starting from 0, calls one to five only count up. The sixth call makes the count 6,
		// resets it to 0 and opens the box. The count keeps rising after rating, but the box no
		// longer opens.
		Profile.RatingsShowCount++;
		if(Profile.RatingsShowCount > 5 && !Profile.AlreadyRated)
		{
			Profile.RatingsShowCount	= 0;
			base.Show ();
		}
	}
	
	protected void onRate()
	{
		base.onEnter ();
		Profile.AlreadyRated = true;
		Hide ();
		Application.OpenURL (Config_Links.GetStoreLink());
	}
	
	void onNever()
	{
		Hide ();
		Profile.AlreadyRated = true;
	}
}
