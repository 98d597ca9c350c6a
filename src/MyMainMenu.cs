using UnityEngine;

/// <summary>
/// The main menu (MainMenuManager.objMainMenu). While the player plays with friends it shows
/// the lobby room of the friends who joined; the chat calls CheckLobbyRoom when that changes.
/// </summary>
public class MyMainMenu : Menu
{
	static MyMainMenu s_Instance = null;

	public static MyMainMenu instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MyMainMenu)) as MyMainMenu;
				if (s_Instance == null)
					Debug.Log("Could not locate an MyMainMenu object. \n You have to have exactly one MyMainMenu in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	/// <summary>
	/// The panel of the friends' lobby room.
	/// </summary>
	public GameObject objLobbyRoom;

	public override void SetupMenu()
	{
		base.SetupMenu();
		CheckLobbyRoom();
		Box_DailyLoginBonus.instance.CheckDailyLogin();
		Box_DailyBonus.instance.CheckForBonus();
		Box_HourlyChest.instance.CheckBonus();
		Box_DailyChest.instance.CheckBonus();
	}

	/// <summary>
	/// Shows the lobby room only while playing with friends and some friend's avatar is known.
	/// </summary>
	public void CheckLobbyRoom()
	{
		objLobbyRoom.SetActive(GlobalVariables.bPlayingWithFriends && GlobalVariables.avaters_data.Count > 0);
	}
}
