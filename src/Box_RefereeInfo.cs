/*
 * Shows the local player's referral code and, when the referee has a name, that referee's name and
 * an avatar loaded by fb_id.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



public class Box_RefereeInfo : HUDBox {

	#region 	Singleton: Box_RefereeInfo
	
	private static Box_RefereeInfo 		s_Instance = null;
	
	public static Box_RefereeInfo instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_RefereeInfo)) as Box_RefereeInfo;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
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

	public FontSelector		txtReferee;
	public Text				txtYourCode;
	public UI_Image			imgIcon;
	public Sprite			defaultAvater;

	public override void Show()
	{
		base.Show ();

		txtYourCode.text	= GlobalVariables.Player.referral_code;
		string playerName	= GlobalVariables.Player.referee_player.ParseString("name");
		string fbName		= GlobalVariables.Player.referee_player.ParseString("fb_id");

		// The default avatar is set first, so a player without a referee name keeps it.
		imgIcon.AssignDefault (defaultAvater);
		// An empty referee name leaves txtReferee with whatever text it had from earlier.
		if(!string.IsNullOrEmpty(playerName))
		{
			txtReferee.SetText	(playerName);
			imgIcon.LoadImage(fbName, true);

		}
	}
}
