/*
 * A small edit-and-delete menu for one post, placed near a given position. Show stores the post
 * and moves mainBody to the position, clamped so that x is at least 600 and y at least -400.
 * onEdit hides the menu and opens Box_NewPost with the post. onDelete hides it, shows the busy
 * indicator and asks the server to delete the post. On a 200 reply, callbackDelete refreshes the
 * user data and shows a success message.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_TimelineMore : HUDBox {
	#region Singleton
	private static Box_TimelineMore s_Instance = null;
	public static Box_TimelineMore instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_TimelineMore ) ) as Box_TimelineMore;
				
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
	
	public RectTransform mainBody;
	public UI_Button btnEdit;
	public UI_Button btnDelete;

	PR_SocialPost post;

	protected override void Started()
	{
		// Both listeners refer to their methods by name.
		btnEdit.AddEventListener(gameObject, "onEdit", "onSelectionChanged");
		btnDelete.AddEventListener(gameObject, "onDelete", "onSelectionChanged");
	}

	public void Show(PR_SocialPost post, Vector3 position)
	{
		base.Show();

		// Example: a position of (450, -500) becomes (600, -400), while (700, -100) is left
		// unchanged.
		if( position.x < 600 )
			position.x = 600;
		if( position.y < -400 )
			position.y = -400;

		// The position is applied in mainBody's local space, relative to its parent.
		mainBody.localPosition = position;
		
		this.post = post;
	}

	#region Event Listeners
	void onEdit()
	{
		Hide();
		Box_NewPost.instance.Show(post);
	}
	
	void onDelete()
	{
		Hide();
		BusyIndicatorBox.instance.Show();
		PR_SocialPost.DeletePost(post.my_id, callbackDelete);
	}
	#endregion


	#region WWW Callbacks
	int callbackDelete(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			Hashtable data = PR_Resource.LoadData(www.text, out returnedCode);
			if(returnedCode == 200)
			{
				Hide();
				// User data is refreshed after a delete so that values depending on the removed
				// post are loaded again.
				PR_User.RefreshUserData();
				UI_MessageBox.instance.Show(gameObject,
				                            "ID_Successful",
				                            "ID_PostDeleted",
				                            MessageBoxType.OK,
				                            0,
				                            true);
			}
			else
			{
				// something is not right?
				UI_MessageBox.instance.Show(gameObject, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
			}
		}
		else
		{
			// A failed request shows the connection error box with code 1.
			UI_MessageBox.instance.Show(gameObject, 
			                            "ID_Error", 
			                            "ID_ConnectionError", 
			                            MessageBoxType.OK,
			                            1,
			                            true);
		}

		return 0;
	}
	#endregion
}
