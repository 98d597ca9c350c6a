using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using AldaRex;

/// <summary>
/// Process-wide state shared between menus, boxes and games: the signed-in user and player, what
/// the player is choosing or buying, the current game and room settings, and caches of server
/// lists. Nothing here is saved; PR_Profile keeps what must survive a restart.
/// </summary>
public static class GlobalVariables
{
	// Session
	public static PR_User User;
	public static PR_Player Player;
	public static bool bAuthorised = false;

	// UI state
	/// <summary>
	/// The click lock: buttons ignore clicks while it is off; a click turns it off for 0.2 s.
	/// </summary>
	public static bool canButtonClick = true;
	public static bool bShowingPopupBox = false;
	public static bool bDontRefresh = false;
	public static bool bChoosingBadges = false;
	public static bool bSoundMute = false;
	public static bool bShowAds = false;
	public static MenuType lastMenu;
	public static LeaderboardType lastLeaderboardType;

	public static int ScreenWidth
	{
		get { return Screen.width; }
	}

	public static int ScreenHeight
	{
		get { return Screen.height; }
	}

	// Game and room
	public static GameType gameType;
	public static EnvironmentType environment;
	public static ControllerType controllerType;
	public static string secondary_type = string.Empty;
	public static string tournament_id = string.Empty;
	public static string clanwar_id = string.Empty;
	public static bool bInGame = false;
	public static bool bGamePaused = false;
	public static bool bIsCoins = true;
	public static bool bLobbyRoomOwner = false;
	public static bool bPlayingWithFriends = false;
	public static bool bQuitOnNextRound = false;
	public static long MinBetAmount = 0;
	public static int playerBetMoney = 0;
	public static RoomOptions roomOptions = new RoomOptions();
	public static ExitGames.Client.Photon.Hashtable roomData = new ExitGames.Client.Photon.Hashtable();
	public static Hashtable avaters_data = new Hashtable();
	public static PR_Player sender;

	/// <summary>
	/// The share of a win kept as commission, from the game configuration.
	/// </summary>
	public static float commision
	{
		get { return MyConfigurationsManager.instance.Commisions; }
	}

	// Roulette number groups, filled by RouletteHUDMenu.
	public static List<int> redNumbers = new List<int>();
	public static List<int> blackNumbers = new List<int>();
	public static List<int> twoToOne01 = new List<int>();
	public static List<int> twoToOne02 = new List<int>();
	public static List<int> twoToOne03 = new List<int>();

	// Shop, payments and promotions
	public static IAPItem iapItem;
	public static PR_Promotion promotion;
	public static PR_Telecom telecom;
	public static int paymentAmount = 0;
	public static string curBelverexNum = string.Empty;
	public static string curMPTNum = string.Empty;
	public static string curOoredooNum = string.Empty;
	public static string verifyingPhoneNum = string.Empty;
	public static string temp_code = string.Empty;
	public static bool usingFirstTimePromotion = false;
	public static bool usingSecondTimePromotion = false;
	public static string curPromotionID = string.Empty;
	public static int curPromotions = 0;
	public static int curAds = 0;
	public static string dailyLoginBonusTime = string.Empty;

	// Current selections
	public static PR_Auction auction;
	public static PR_Avater avater;
	public static PR_BossFight bossFight;
	public static PR_IngameGift ingameGift;
	public static PR_Leaderboard tournament;
	public static ArrayList leaderboardsList = new ArrayList();
	public static List<string> mySellableItemIDs = new List<string>();
	public static int mySellableItemIndex = 0;

	// Payload of the last upload, kept for the offline cache when it fails.
	public static string type = string.Empty;
	public static Hashtable custom_data = new Hashtable();
	public static Hashtable keyvalue_data = new Hashtable();

	// Server lists cached between screens
	public static JArray dataArrayAuctions = new JArray();
	public static JArray dataArrayAvaters = new JArray();
	public static JArray dataArrayClaimableItems = new JArray();
	public static JArray dataArrayDailyQuests = new JArray();
	public static JArray dataArrayMyItems = new JArray();
	public static JArray dataArrayMyRewards = new JArray();
	public static JArray dataArrayNotes = new JArray();
	public static JArray dataArrayRewards = new JArray();
	public static JArray dataArraySelectedItems = new JArray();
}
