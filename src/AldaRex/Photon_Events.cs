using System;

namespace AldaRex
{
	/// <summary>
	/// Photon lobby events for the room screens, the pattern of PhotonChat_Events. The network
	/// managers' Photon callbacks invoke the fields directly.
	/// </summary>
	public class Photon_Events
	{
		public static Action<bool> onPhotonNetworkConnected;
		public static Action<bool> onCreatedRoom;
		public static Action<bool> onJoinedRoom;
		public static Action<bool> onFailedJoinRandomRoom;
	}
}
