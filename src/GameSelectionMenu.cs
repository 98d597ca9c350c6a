/*
 * Builds the room list from the configuration manager's room infos each time the menu is set up,
 * after despawning the previous items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSelectionMenu : Menu
{
	RoomOptions roomOptions;
	ExitGames.Client.Photon.Hashtable roomData;

	public Transform parentRoomsItem;

	List<RoomInfoItem> itemsList = new List<RoomInfoItem>();

	public GameSelectionMenu ()
	{
	}

	protected override void Started()
	{
		base.Started();
	}

	public override void SetupMenu()
	{
		base.SetupMenu();

		foreach(RoomInfoItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
		int index = 0;

		foreach(Newtonsoft.Json.Linq.JObject source in MyConfigurationsManager.instance.GetRoomInfos())
		{
			AldaRex.PR_RoomInfo data = new AldaRex.PR_RoomInfo(source);

			// A room is shown only if it is published and its secondary_type is either empty,
			// which matches every game type, or equal to the current game type's name in lower
			// case.
			if(data.published)
			{
				if((data.secondary_type == string.Empty) || (data.secondary_type == GlobalVariables.gameType.ToString().ToLower()))
				{
					RoomInfoItem item = SpawnManager.instance.SpawnRoomInfoItem();
					item.Initialise(data);
					item.transform.SetParent(parentRoomsItem, false);
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = new Vector3(1, 1, 1);
					itemsList.Add(item);
					index++;
				}
			}
		}
	}

	protected override void onBack()
	{
		// Back goes to the main menu box without calling the base handler.
		MainMenuManager.instance.CreateBox(MenuType.MainMenu);
	}
}
