/*
 * Keeps the signed-in user's session, social lists, cached server data, configuration and counters
 * between runs, each behind one static property. Every getter and setter only forwards to
 * BaseProfile's typed helpers with that property's key, so this class holds no copy of any value.
 * Callers parse and serialise the JSON text themselves, and a setter replaces the whole stored
 * value at once.
 */
namespace AldaRex
{
	/// <summary>
	/// The saved profile of the signed-in user: PlayerPrefs-backed static properties, the pattern
	/// of PlayerProfile over BaseProfile. Objects are kept as JSON text; an unset key reads as an
	/// empty string, 0 or false. Each key is the property name with "PR_" in front, so none
	/// clashes with PlayerProfile's keys (PlayerProfile also has a "Locale").
	/// </summary>
	public class PR_Profile : BaseProfile
	{
		/// <summary>
		/// These keys are plain static strings set when the class loads; changing one makes
		/// existing installs read the unset default for that value, because the old key is no
		/// longer looked up.
		/// </summary>
		static string prefAccessToken = "PR_AccessToken";
		static string prefAppSecret = "PR_AppSecret";
		static string prefUser = "PR_User";
		static string prefPlayer = "PR_Player";
		static string prefClan = "PR_Clan";
		static string prefFriends = "PR_Friends";
		static string prefFriendIDs = "PR_FriendIDs";
		static string prefInvitableFriendIDs = "PR_InvitableFriendIDs";
		static string prefFriendRequests = "PR_FriendRequests";
		static string prefBlocksList = "PR_BlocksList";
		static string prefGamesPlayed = "PR_GamesPlayed";
		static string prefUnlockCodes = "PR_UnlockCodes";
		static string prefLocale = "PR_Locale";
		/// <summary>
		/// The avatar is spread over three keys; setting one leaves the other two as they were.
		/// </summary>
		static string prefAvater = "PR_Avater";
		static string prefAvaterID = "PR_AvaterID";
		static string prefAvaterURL = "PR_AvaterURL";
		static string prefBadgeID = "PR_BadgeID";
		/// <summary>
		/// Car and house each pair an item id with a URL under separate keys, written one at a
		/// time.
		/// </summary>
		static string prefCarSellableItemID = "PR_CarSellableItemID";
		static string prefCarURL = "PR_CarURL";
		static string prefHouseSellableItemID = "PR_HouseSellableItemID";
		static string prefHouseURL = "PR_HouseURL";
		static string prefCachedAds = "PR_CachedAds";
		static string prefCachedPromotions = "PR_CachedPromotions";
		static string prefInstallCaches = "PR_InstallCaches";
		static string prefConfigGame = "PR_ConfigGame";
		static string prefConfigGlobalSettings = "PR_ConfigGlobalSettings";
		static string prefConfigIAP = "PR_ConfigIAP";
		static string prefConfigLastUpdateTime = "PR_ConfigLastUpdateTime";
		static string prefConfiguration = "PR_Configuration";
		static string prefDailyQuestClaims = "PR_DailyQuestClaims";
		static string prefDailyQuestCompletions = "PR_DailyQuestCompletions";
		static string prefLastReportTime = "PR_LastReportTime";
		/// <summary>
		/// From here on the keys back int and bool properties rather than strings, so they must be
		/// read with the matching typed helper.
		/// </summary>
		static string prefCreditsClaimed = "PR_CreditsClaimed";
		static string prefCurAds = "PR_CurAds";
		static string prefCurPromotion = "PR_CurPromotion";
		static string prefInvalidTopupUsedCount = "PR_InvalidTopupUsedCount";
		static string prefInviteCount = "PR_InviteCount";
		static string prefShareCount = "PR_ShareCount";
		static string prefPromotionShowCount = "PR_PromotionShowCount";
		static string prefRatingsShowCount = "PR_RatingsShowCount";
		static string prefAlreadyRated = "PR_AlreadyRated";
		static string prefInstalled = "PR_Installed";
		static string prefCanInvite = "PR_CanInvite";
		static string prefCanShare = "PR_CanShare";
		static string prefNeverAddReferee = "PR_NeverAddReferee";
		static string prefIsTermsAndConditionsShowed = "PR_IsTermsAndConditionsShowed";

		/// <summary>
		/// The session token from sign-in, sent with every request.
		/// </summary>
		public static string AccessToken
		{
			get { return GetStringValue(prefAccessToken); }
			// Storing an empty string reads back the same as never having signed in, since an
			// unset key also returns an empty string.
			set { SetStringValue(prefAccessToken, value); }
		}

		/// <summary>
		/// The key of the app_auth JWT.
		/// </summary>
		public static string AppSecret
		{
			get { return GetStringValue(prefAppSecret); }
			set { SetStringValue(prefAppSecret, value); }
		}

		/// <summary>
		/// The signed-in PR_User as JSON.
		/// </summary>
		public static string User
		{
			get { return GetStringValue(prefUser); }
			set { SetStringValue(prefUser, value); }
		}

		/// <summary>
		/// The signed-in PR_Player as JSON.
		/// </summary>
		public static string Player
		{
			get { return GetStringValue(prefPlayer); }
			set { SetStringValue(prefPlayer, value); }
		}

		/// <summary>
		/// The player's PR_Clan as JSON.
		/// </summary>
		public static string Clan
		{
			get { return GetStringValue(prefClan); }
			set { SetStringValue(prefClan, value); }
		}

		/// <summary>
		/// The friends list as a JSON array, saved at sign-in.
		/// </summary>
		public static string Friends
		{
			// The whole array is one stored string, so adding a friend means reading it, parsing
			// it, appending and writing the full text back.
			get { return GetStringValue(prefFriends); }
			set { SetStringValue(prefFriends, value); }
		}

		/// <summary>
		/// Facebook friend ids from the Graph API.
		/// </summary>
		public static string FriendIDs
		{
			// Kept as a single string; how the ids are joined is decided by the code that writes
			// it.
			get { return GetStringValue(prefFriendIDs); }
			set { SetStringValue(prefFriendIDs, value); }
		}

		public static string InvitableFriendIDs
		{
			get { return GetStringValue(prefInvitableFriendIDs); }
			set { SetStringValue(prefInvitableFriendIDs, value); }
		}

		public static string FriendRequests
		{
			get { return GetStringValue(prefFriendRequests); }
			set { SetStringValue(prefFriendRequests, value); }
		}

		public static string BlocksList
		{
			get { return GetStringValue(prefBlocksList); }
			set { SetStringValue(prefBlocksList, value); }
		}

		/// <summary>
		/// An unset key returns an empty string, which is not valid JSON, so a caller has to check
		/// for it before parsing.
		/// </summary>
		public static string GamesPlayed
		{
			get { return GetStringValue(prefGamesPlayed); }
			set { SetStringValue(prefGamesPlayed, value); }
		}

		public static string UnlockCodes
		{
			get { return GetStringValue(prefUnlockCodes); }
			set { SetStringValue(prefUnlockCodes, value); }
		}

		/// <summary>
		/// The chat and room locale of the chosen server ("mm" or "global").
		/// </summary>
		public static string Locale
		{
			get { return GetStringValue(prefLocale); }
			set { SetStringValue(prefLocale, value); }
		}

		public static string Avater
		{
			get { return GetStringValue(prefAvater); }
			set { SetStringValue(prefAvater, value); }
		}

		public static string AvaterID
		{
			get { return GetStringValue(prefAvaterID); }
			set { SetStringValue(prefAvaterID, value); }
		}

		public static string AvaterURL
		{
			get { return GetStringValue(prefAvaterURL); }
			set { SetStringValue(prefAvaterURL, value); }
		}

		public static string BadgeID
		{
			get { return GetStringValue(prefBadgeID); }
			set { SetStringValue(prefBadgeID, value); }
		}

		public static string CarSellableItemID
		{
			get { return GetStringValue(prefCarSellableItemID); }
			set { SetStringValue(prefCarSellableItemID, value); }
		}

		public static string CarURL
		{
			get { return GetStringValue(prefCarURL); }
			set { SetStringValue(prefCarURL, value); }
		}

		public static string HouseSellableItemID
		{
			get { return GetStringValue(prefHouseSellableItemID); }
			set { SetStringValue(prefHouseSellableItemID, value); }
		}

		public static string HouseURL
		{
			get { return GetStringValue(prefHouseURL); }
			set { SetStringValue(prefHouseURL, value); }
		}

		public static string CachedAds
		{
			get { return GetStringValue(prefCachedAds); }
			set { SetStringValue(prefCachedAds, value); }
		}

		/// <summary>
		/// Separate from CurPromotion, which is an int under its own key.
		/// </summary>
		public static string CachedPromotions
		{
			get { return GetStringValue(prefCachedPromotions); }
			set { SetStringValue(prefCachedPromotions, value); }
		}

		public static string InstallCaches
		{
			get { return GetStringValue(prefInstallCaches); }
			set { SetStringValue(prefInstallCaches, value); }
		}

		/// <summary>
		/// The downloaded game configuration as JSON.
		/// </summary>
		public static string ConfigGame
		{
			// Replacing the configuration overwrites the previous text completely; nothing is
			// merged.
			get { return GetStringValue(prefConfigGame); }
			set { SetStringValue(prefConfigGame, value); }
		}

		public static string ConfigGlobalSettings
		{
			get { return GetStringValue(prefConfigGlobalSettings); }
			set { SetStringValue(prefConfigGlobalSettings, value); }
		}

		public static string ConfigIAP
		{
			get { return GetStringValue(prefConfigIAP); }
			set { SetStringValue(prefConfigIAP, value); }
		}

		/// <summary>
		/// The time is kept as text, so comparing it with another time needs parsing first.
		/// </summary>
		public static string ConfigLastUpdateTime
		{
			get { return GetStringValue(prefConfigLastUpdateTime); }
			set { SetStringValue(prefConfigLastUpdateTime, value); }
		}

		public static string Configuration
		{
			get { return GetStringValue(prefConfiguration); }
			set { SetStringValue(prefConfiguration, value); }
		}

		public static string DailyQuestClaims
		{
			get { return GetStringValue(prefDailyQuestClaims); }
			set { SetStringValue(prefDailyQuestClaims, value); }
		}

		public static string DailyQuestCompletions
		{
			get { return GetStringValue(prefDailyQuestCompletions); }
			set { SetStringValue(prefDailyQuestCompletions, value); }
		}

		/// <summary>
		/// Like ConfigLastUpdateTime, stored as text rather than a number.
		/// </summary>
		public static string LastReportTime
		{
			get { return GetStringValue(prefLastReportTime); }
			set { SetStringValue(prefLastReportTime, value); }
		}

		/// <summary>
		/// Counters have no increment helper: reading 3 and then setting CreditsClaimed to 3 + 1
		/// stores 4.
		/// </summary>
		public static int CreditsClaimed
		{
			get { return GetIntValue(prefCreditsClaimed); }
			set { SetIntValue(prefCreditsClaimed, value); }
		}

		/// <summary>
		/// An unset key reads as 0, so a stored 0 cannot be told apart from no value at all.
		/// </summary>
		public static int CurAds
		{
			get { return GetIntValue(prefCurAds); }
			set { SetIntValue(prefCurAds, value); }
		}

		/// <summary>
		/// The same holds here: a first read on a new install gives 0.
		/// </summary>
		public static int CurPromotion
		{
			get { return GetIntValue(prefCurPromotion); }
			set { SetIntValue(prefCurPromotion, value); }
		}

		public static int InvalidTopupUsedCount
		{
			get { return GetIntValue(prefInvalidTopupUsedCount); }
			set { SetIntValue(prefInvalidTopupUsedCount, value); }
		}

		public static int InviteCount
		{
			get { return GetIntValue(prefInviteCount); }
			set { SetIntValue(prefInviteCount, value); }
		}

		public static int ShareCount
		{
			get { return GetIntValue(prefShareCount); }
			set { SetIntValue(prefShareCount, value); }
		}

		public static int PromotionShowCount
		{
			get { return GetIntValue(prefPromotionShowCount); }
			set { SetIntValue(prefPromotionShowCount, value); }
		}

		public static int RatingsShowCount
		{
			get { return GetIntValue(prefRatingsShowCount); }
			set { SetIntValue(prefRatingsShowCount, value); }
		}

		/// <summary>
		/// Reads false until something sets it true, so a new install counts as not rated.
		/// </summary>
		public static bool AlreadyRated
		{
			get { return GetBoolValue(prefAlreadyRated); }
			set { SetBoolValue(prefAlreadyRated, value); }
		}

		/// <summary>
		/// False until set, in the same way as AlreadyRated.
		/// </summary>
		public static bool Installed
		{
			get { return GetBoolValue(prefInstalled); }
			set { SetBoolValue(prefInstalled, value); }
		}

		public static bool CanInvite
		{
			get { return GetBoolValue(prefCanInvite); }
			set { SetBoolValue(prefCanInvite, value); }
		}

		public static bool CanShare
		{
			get { return GetBoolValue(prefCanShare); }
			set { SetBoolValue(prefCanShare, value); }
		}

		public static bool NeverAddReferee
		{
			get { return GetBoolValue(prefNeverAddReferee); }
			set { SetBoolValue(prefNeverAddReferee, value); }
		}

		/// <summary>
		/// Like the other flags, this one reads false until it is first stored as true.
		/// </summary>
		public static bool IsTermsAndConditionsShowed
		{
			get { return GetBoolValue(prefIsTermsAndConditionsShowed); }
			set { SetBoolValue(prefIsTermsAndConditionsShowed, value); }
		}
	}
}
