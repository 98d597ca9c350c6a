/*
 * Pops up a short notice that another user has come online. Show(PR_User) keeps the user, writes
 * the user's name into the title, loads the icon from fb_id and hides the box after three seconds.
 * The profile button opens Box_ProfileDetails for the kept user.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using AldaRex;

public class Box_ShowOnlineStatus : HUDBox {
	#region Singleton
	private static Box_ShowOnlineStatus s_Instance = null;
	public static Box_ShowOnlineStatus instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_ShowOnlineStatus ) ) as Box_ShowOnlineStatus;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
				}
			}
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	#endregion
	
	public UI_Image imgIcon;
	public UI_Button btnProfile;
	public FontSelector txtTitle;

	PR_User user;

	protected override void Started()
	{
		// The listener refers to onProfileClicked by name.
		btnProfile.AddEventListener(gameObject, "onProfileClicked", "onSelectionChanged");
	}

	void onProfileClicked()
	{
		Box_ProfileDetails.instance.Show(user);
	}

	public void Show(PR_User user)
	{
		base.Show();

		this.user = user;
		// Each call schedules its own Hide and does not cancel a pending one, so a second Show
		// within three seconds can be hidden early by the first timer.
		Invoke("Hide", 3);

		txtTitle.SetText(user.name + " is now online!", false);
		imgIcon.LoadImage(user.fb_id, true, null);
	}
}
