namespace PhotonEnums
{
	/// <summary>
	/// Names of the [PunRPC] methods, passed to photonView.RPC; each value is the method's own name.
	/// </summary>
	public class RPC
	{
		public static string CreateChipsRPC = "CreateChipsRPC";
		public static string EndRoundRPC = "EndRoundRPC";
		public static string GameStartedRPC = "GameStartedRPC";
		public static string KickPlayersRPC = "KickPlayersRPC";
		public static string RequestPlayerInfoRPC = "RequestPlayerInfoRPC";
		public static string RestartGameRoundRPC = "RestartGameRoundRPC";
		public static string SendChipsToPlayerRPC = "SendChipsToPlayerRPC";
		public static string SendGiftRPC = "SendGiftRPC";
		public static string SendMessageRPC = "SendMessageRPC";
	}
}
