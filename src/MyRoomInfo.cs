/// <summary>
/// The Photon room a friend announced on the social chat channel (MenuChatManager.friendRooms).
/// </summary>
public class MyRoomInfo
{
	public string name = string.Empty;

	public MyRoomInfo(string name)
	{
		this.name = name;
	}
}
