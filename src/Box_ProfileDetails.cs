/*
 * Shows another user's profile. Show stores the user, calls InitialiseData with null (which
 * returns at once) and requests the player record. The callback builds a PR_Player from a 200
 * response and fills the name, country, avatar, cover, clan and currency fields. Any failure hides
 * the box and shows the response or error text. Leaving through onBack switches the screen to
 * landscape before the base back handling runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;

using Events = AldaRex.PR_Events;

public class Box_ProfileDetails : HUDBox
{
	#region 	Singleton: Box_ProfileDetails

	private static Box_ProfileDetails 		s_Instance = null;

	public static Box_ProfileDetails instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_ProfileDetails)) as Box_ProfileDetails;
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

	public UI_Image		imgIcon;
	public UI_Image		coverPhoto;
	public UI_Image		imgClan;

	public FontSelector		txtTitle;
	public FontSelector		txtName;
	public FontSelector		txtCountry;
	public FontSelector		txtClan;
	public FontSelector		txtCoins;
	public FontSelector		txtGems;

	PR_User				user;
	
	string cover_photourl	= string.Empty;

	public void Show(PR_User user)
	{
		base.Show();
		
		this.user				= user;

		if (user != null) 
		{
			InitialiseData(null);

			BusyIndicatorBox.instance.Show ();
			// Only an exactly empty player_id selects my_id; a null player_id takes the else
			// branch.
			if(user.player_id == string.Empty)
			{
				AldaRex.PR_Player.GetPlayerInfo(user.my_id, callbackPlayerInfo);
			}
			else
			{
				AldaRex.PR_Player.GetPlayerInfo(user.player_id, callbackPlayerInfo);
			}
		} 
		else 
		{
			Debug.Log("User can't be null");
		}
		
	}

	void ChangeToLandscapeMode()
	{
		// Widths above 1300 get 1600x900 full screen. A width of 1280, for example, gets 1280x720.
		int currentWidth	= Screen.currentResolution.width;
		if (currentWidth > 1300) 
		{
			Screen.SetResolution(1600, 900, true);
		} 
		else 
		{
			Screen.SetResolution(1280, 720, true);
		}
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	protected override void onBack ()
	{
		if(!bActive)	return;
		
		ChangeToLandscapeMode();

		base.onBack ();
	}
	
	protected virtual void InitialiseData(PR_Player player)
	{
		// Returns when the box is inactive or there is no player, so a callback arriving after the
		// box closed changes nothing.
		if(!bActive || player == null)	return;

		string	playerName	= player.name;
		// Names detected as Zawgyi are converted to Unicode and passed through processText before
		// they are displayed.
		if(PR_CodeConverter.DetectEncoding (playerName) == PR_CodeConverter.MyanmarFontType.Zawgyi)
		{
			playerName	= Lordatec.MMText.MMText.processText(PR_CodeConverter.ConvertZawgyiToUnicode (playerName), 1, true, false);
		}

		txtName.SetText(playerName);
		txtCountry.SetText (player.country_code);

		imgIcon.LoadImage(player.fb_id, true);
		// The cover image comes from the stored user, not from the fetched player.
		coverPhoto.LoadImage (this.user.cover.ParseString ("source"));

		if(player != null)
		{
			txtClan.SetText(player.clan_info.ParseString("name"));
			imgClan.AssignDefault (IconManager.instance.GetClanLogoFromString(player.clan_info.ParseString("logo_type")));

			txtTitle.SetText(playerName + "'s profile");
			txtCoins.SetText(player.credits.ToString());
			txtGems.SetText(player.gems.ToString ());
			// Overwrites the country set from the player earlier with the stored user's
			// country_code.
			txtCountry.SetText (user.country_code);
		}
	}
	
	void onMessageBoxOKClicked(int returnedCode)
	{
		// Code 2 hides the box, logs out, fires a player refresh and opens the main menu.
		if(returnedCode == 2)
		{
			Hide();
			
			PR_User.Logout();
			Events.FirePlayerRefreshEvent(true);

			MainMenuManager.instance.CreateBox(MenuType.MainMenu);
		}		
	}

	protected virtual int callbackPlayerInfo(WWW www)
	{
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			JObject returnedData = PR_Resource.LoadJData(www.text, out returnedCode);
			// The busy indicator is hidden here and in the request error branch.
			BusyIndicatorBox.instance.Hide ();			

			if (returnedCode == 200) 
			{
				PR_Player player	= new PR_Player(returnedData);

				InitialiseData(player);
			} 
			else 
			{
				Hide();
				UI_MessageBox.instance.Show (null, "Warning!", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			BusyIndicatorBox.instance.Hide ();
			Hide();
			UI_MessageBox.instance.Show (null, "Error!", www.error, MessageBoxType.OK, -1, false);
		}
		
		return 0;
	}
}
