/*
 * PrepareGame writes the seat, ids, icon, level, money, scores and join flags under these keys,
 * and ResetPlayerProperties resets the round's keys to false, zero or empty.
 */
namespace PhotonEnums
{
	/// <summary>
	/// Keys of the Photon player custom properties, shared so every script reads and writes the same names.
	/// </summary>
	public class Player
	{
		/// <summary>
		/// Set false on joining; GetNumActivePlayers counts only players for whom this reads true.
		/// </summary>
		public static string Active = "active";
		public static string BadgeURL = "badge_url";
		public static string Cards = "cards";
		public static string CarURL = "car_url";
		public static string CurBetMoney = "cur_bet_money";
		public static string FacebookID = "fb_id";
		public static string Finished = "finished";
		public static string Folded = "folded";
		public static string HandValue = "hand_value";
		public static string HouseURL = "house_url";
		public static string JoinedGame = "joined_game";
		public static string LevelIndex = "level_index";
		/// <summary>
		/// PrepareGame stores this as a long.
		/// </summary>
		public static string Money = "money";
		public static string NextRoundIn = "next_round_in";
		public static string NumCards = "num_cards";
		public static string PlayerID = "player_id";
		public static string ProfileIconURL = "profile_icon_url";
		public static string Scores = "scores";
		/// <summary>
		/// Holds the seat as an int; KickPlayersRPC removes it, which frees the seat.
		/// </summary>
		public static string SlotIndex = "slot_index";
		public static string TotalBetMoney = "total_bet_money";
		public static string UserID = "user_id";
	}
}
