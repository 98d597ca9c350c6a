using UnityEngine;

/// <summary>
/// Turns the table's game scripts (PhotonGameManager with its PhotonView and seats) on for a room and off
/// again in the menu, shows the table's bet, and counts the players of the rooms in the lobby.
/// </summary>
public class PhotonRoomInfoManager : MonoBehaviour
{
	public GameObject objCardGameScripts;
	public FontSelector txtMinimumBet;

	private static PhotonRoomInfoManager s_Instance = null;

	public static PhotonRoomInfoManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(PhotonRoomInfoManager)) as PhotonRoomInfoManager;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an PhotonRoomInfoManager object. \n You have to have exactly one PhotonRoomInfoManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public void InitialiseCardGameScripts()
	{
		objCardGameScripts.SetActive(true);
	}

	public void RemoveCardGameScripts()
	{
		objCardGameScripts.SetActive(false);
	}

	public void AssignBetText()
	{
		txtMinimumBet.SetText(MyUtility.toShortCurrency(GlobalVariables.MinBetAmount, true), true);
	}

	/// <summary>
	/// Players in the listed rooms of that game and environment (private rooms store the game type as the
	/// enum, random ones as its name).
	/// </summary>
	public int GetPlayersCount(GameType gameType, EnvironmentType environmentType)
	{
		int count = 0;
		foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
		{
			if (System.Convert.ToString(roomInfo.CustomProperties[PhotonEnums.Room.GameType]) == gameType.ToString()
				&& System.Convert.ToString(roomInfo.CustomProperties[PhotonEnums.Room.Environment]) == environmentType.ToString())
			{
				count += roomInfo.PlayerCount;
			}
		}
		return count;
	}
}
