namespace PhotonEnums
{
	/// <summary>
	/// Keys of the Photon room custom properties. The lobby lists only the keys named in
	/// RoomOptions.CustomRoomPropertiesForLobby (RoomInfoManager), so these match those names.
	/// </summary>
	public class Room
	{
		public static string BankMoney = "bank_money";
		public static string BetType = "bet_type";
		public static string Cards = "cards";
		public static string CurBetAmount = "cur_bet_amount";
		public static string CurCardIndex = "cur_card_index";
		public static string CurDealer = "cur_dealer";
		public static string CurPlayerIndex = "cur_player_index";
		public static string CurRoundIndex = "cur_round_index";
		public static string Environment = "environment";
		public static string FBID = "fb_id";
		public static string GameStarted = "game_started";
		public static string GameType = "game_type";
		public static string LastDecidingPlayer = "last_deciding_player";
		public static string Locale = "locale";
		public static string MaxBankMoney = "max_bank_money";
		public static string MinimumBet = "minimum_bet";
		public static string Password = "password";
		public static string VersionCode = "version_code";
		public static string WarningCount = "warning_count";
	}
}
