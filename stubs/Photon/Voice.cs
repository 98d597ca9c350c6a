// Stand-in of Photon Voice (PhotonVoiceNetwork, PhotonVoiceRecorder) and the LoadBalancing ClientState it reports:
// no audio; connecting joins the PUN room at once when in one.
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public enum ClientState { Uninitialized, ConnectedToMaster, Joined, Disconnected }
}

public static class PhotonVoiceNetwork
{
	public static ClientState ClientState { get; private set; }

	public static bool Connect()
	{
		ClientState = PhotonNetwork.room != null ? ClientState.Joined : ClientState.ConnectedToMaster;
		return true;
	}

	public static void Disconnect()
	{
		ClientState = ClientState.Disconnected;
	}
}

public class PhotonVoiceRecorder : UnityEngine.MonoBehaviour
{
}
