using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

/// <summary>
/// Another player's profile card: name, country, coins, gems and clan. Shown at once with what
/// the caller knows of the player, then filled from /player/info.
/// </summary>
public class Box_OtherPlayerProfile : HUDBox
{
	static Box_OtherPlayerProfile s_Instance = null;

	public static Box_OtherPlayerProfile instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_OtherPlayerProfile)) as Box_OtherPlayerProfile;
				if (s_Instance == null)
					Debug.Log("Could not locate an Box_OtherPlayerProfile object. \n You have to have exactly one Box_OtherPlayerProfile in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public Sprite defaultSprite;
	public UI_Image imgIcon;
	public UI_Image imgClan;

	public FontSelector txtTitle;
	public FontSelector txtName;
	public FontSelector txtCountry;
	public FontSelector txtClan;
	public FontSelector txtCoins;
	public FontSelector txtGems;

	/// <summary>
	/// Callers may know only the player's user id (FriendItem); the server's /player/info is then
	/// asked with that id, as Box_ProfileDetails does.
	/// </summary>
	public void Show(PR_Player player)
	{
		base.Show();

		imgIcon.AssignDefault(defaultSprite);
		InitialiseData(player);

		string player_id = string.IsNullOrEmpty(player.my_id) ? player.user_id : player.my_id;
		BusyIndicatorBox.instance.Show();
		PR_Player.GetPlayerInfo(player_id, callbackPlayerInfo);
	}

	protected virtual void InitialiseData(PR_Player player)
	{
		string playerName = player.name;
		// Zawgyi names are converted to Unicode and reshaped for the font, as in Box_ProfileDetails.
		if (PR_CodeConverter.DetectEncoding(playerName) == PR_CodeConverter.MyanmarFontType.Zawgyi)
		{
			playerName = Lordatec.MMText.MMText.processText(PR_CodeConverter.ConvertZawgyiToUnicode(playerName), 1, true, false);
		}

		txtTitle.SetText(playerName + "'s profile");
		txtName.SetText(playerName);
		txtCountry.SetText(player.country_code);
		txtCoins.SetText(player.credits.ToString());
		txtGems.SetText(player.gems.ToString());
		txtClan.SetText(player.clan_info.ParseString("name"));
		imgClan.AssignDefault(IconManager.instance.GetClanLogoFromString(player.clan_info.ParseString("logo_type")));

		if (!string.IsNullOrEmpty(player.fb_id))
		{
			imgIcon.LoadImage(player.fb_id, true);
		}
	}

	protected virtual int callbackPlayerInfo(WWW www)
	{
		BusyIndicatorBox.instance.Hide();

		if (string.IsNullOrEmpty(www.error))
		{
			int returnedCode = -1;
			JObject returnedData = PR_Resource.LoadJData(www.text, out returnedCode);
			// A reply after the box closed is ignored. Hide turns interaction off at once, while
			// bActive comes only 0.5 s after Show, so a quick reply would be lost on it.
			if (!canvasGroup.interactable)
				return 0;

			if (returnedCode == 200)
			{
				InitialiseData(new PR_Player(returnedData));
			}
			else
			{
				Hide();
				UI_MessageBox.instance.Show(null, "Warning!", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			Hide();
			UI_MessageBox.instance.Show(null, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}
}
