// Jobs J32-J37: the Six-Animals dice table, private rooms, roulette, TapTap, leaderboards, tournaments.
using System;
using System.Linq;
using AldaRex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The helpers build on each other: SignedInWithConfig caches a player and configuration, MenuScene
/// loads Menu on top of that and waits for Photon, and RoomList opens the room list; each test
/// starts from whichever layer it needs.
/// </summary>
public class GameJobs : GameTest
{
	// A signed-in player, and the "game" configuration (a 10% commission, one coin room) cached as the server sent it.
	static void SignedInWithConfig(long credits)
	{
		SignIn(credits);
		// The configuration holds a 10% commission, a single published 500-coin room named Yangon,
		// and a free basic chat pack with one phrase, which J15 sends.
		PR_Profile.ConfigGame = "{\"configs\":{\"commision\":0.1},\"room_infos\":[{\"name\":\"Yangon\",\"coins\":500,\"environment_type\":\"Yangon\",\"published\":true}],"
			+ "\"chat_packs\":[{\"type\":\"chat_pack_basic\",\"gems\":0,\"messages\":[{\"message_en\":\"Good game\",\"message_mm\":\"Good game\"}]}]}";
		PR_Profile.ConfigIAP = "{}";
		PR_Profile.ConfigGlobalSettings = "{}";
		// The update time is stamped with the current time, as a finished download would leave it.
		PR_Profile.ConfigLastUpdateTime = DateTime.UtcNow.ToString();
	}

	// The Menu scene with a signed-in player and the "game" configuration cached as the server sent it.
	static void MenuScene(long credits)
	{
		SignedInWithConfig(credits);
		GlobalVariables.bAuthorised = true;
		Engine.LoadScene("Menu");
		// The scene gets 1.5 s of frames, then waits until the cached room list is read and Photon
		// is connected.
		Engine.RunFor(1.5f);
		Until(() => MyConfigurationsManager.instance.GetRoomInfos().Count == 1 && PhotonNetwork.connected);
		// No error box should be showing after start-up.
		Assert.False(UI_MessageBox.instance.bActive);
	}

	// The room list (GameSelectionMenu) of the room_infos configuration.
	static void RoomList(long credits)
	{
		MenuScene(credits);
		MainMenuManager.instance.CreateBox(MenuType.GameSelectionMenu);
		// One frame lets the room rows spawn.
		Engine.Step();
	}

	static string[] Rpcs()
	{
		// Photon RPC names, in the order they were sent.
		return PhotonServer.rpcs.Select(r => r.methodName).ToArray();
	}

	/// <summary>
	/// Six-Animals table: joining the 500-coin room, betting on every animal, the payout less
	/// commission, the next round, and the refund of temporary coins on quitting.
	/// </summary>
	[Fact]
	public void J32_PlayTheSixAnimalsDiceTable()
	{
		RoomList(10000);
		Tap(UnityEngine.Object.FindObjectOfType<RoomInfoItem>().btnItem);
		Until(() => AnimalsBetManager.instance.bCanBet);
		Assert.IsType<InGameHUDMenu>(MainMenuManager.instance.activeObject);
		// The room's minimum bet is the room's coin value, 500.
		Assert.Equal(500, PhotonNetwork.room.CustomProperties["minimum_bet"]);
		// Starting a game sends the restart-round RPC and then game-started.
		Assert.Equal(new[] { "RestartGameRoundRPC", "GameStartedRPC" }, Rpcs().Where(n => n.EndsWith("RoundRPC") || n == "GameStartedRPC"));

		// The bank holds the round's stakes; my avatar tells the connection speed.
		Until(() => PhotonUtility.GetRoomProperties<int>(PhotonEnums.Room.BankMoney) == 500 && AvaterManager.instance.myAvater.txtSpeed.text == "0 ms");

		// The player holds temporary coins on the server, which the balances it answers carry.
		Server.StorePlayer(PR_Profile.AccessToken, new JObject { ["temporary_credits"] = 300 });
		// A bet on every animal: each die then pays its animal's stake, twice, less the commission.
		foreach (UI_Button animal in AnimalsBetManager.instance.btnAnimals)
		{
			// Each tap places one bet of the 500 minimum on that animal.
			Tap(animal);
		}
		// There is one credits request per animal, six in all, and the HUD shows the balance
		// abbreviated to thousands as "7K".
		Until(() => Server.Requests.Count(r => r.Path.EndsWith("/v2/player/credits")) == 6 && InGameHUDMenu.instance.txtCoins.Text == "7K");
		Assert.Equal("-500", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Until(() => Box_DiceResult.instance.bActive);
		Assert.Contains("EndRoundRPC", Rpcs());
		// The payout of 3000 less the 10% commission is +2700.
		Assert.Equal("+2700", Box_DiceResult.instance.txtStatus.Text);
		// Winnings are credited in one request of 2700.
		Until(() => Sent("/v2/player/credits").Fields["credits_to_add"] == "2700");
		// A second restart-round RPC shows that the next round has begun.
		Until(() => Rpcs().Count(n => n == "RestartGameRoundRPC") == 2);

		// Quitting from the pause box hands the temporary coins back.
		Tap(InGameHUDMenu.instance.btnPause);
		Until(() => Box_Pause.instance.bActive);
		Tap(Box_Pause.instance.btnQuitGame);
		Until(() => Sent("/player/exchange_from_temporary_credits") != null);
		// Quitting returns the temporary coins through one exchange request tagged
		// refund_temporary_credits.
		Assert.Equal("refund_temporary_credits", Sent("/player/exchange_from_temporary_credits").Fields["iap_id"]);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// At the table, tapping the basic pack's phrase sends it as the first parameter of
	/// ShowChatMessageRPC, and the box closes.
	/// </summary>
	[Fact]
	public void J15_SayAChatPackPhraseAtTheTable()
	{
		RoomList(10000);
		Tap(UnityEngine.Object.FindObjectOfType<RoomInfoItem>().btnItem);
		Until(() => AnimalsBetManager.instance.bCanBet);
		Box_ChatPack.instance.Show();
		Engine.RunFor(0.6f);
		Tap(Box_ChatPack.instance.parentBasic.GetComponentInChildren<ChatPackItem>(false).btnChatPackItem);
		Assert.Equal("Good game", PhotonServer.rpcs.Last(r => r.methodName == "ShowChatMessageRPC").parameters[0]);
		Until(() => !Box_ChatPack.instance.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J32_TooLittleMoneyForTheRoomOffersTheStore()
	{
		// 1000 coins is refused for the 500-coin room.
		RoomList(1000);
		Tap(UnityEngine.Object.FindObjectOfType<RoomInfoItem>().btnItem);
		Assert.Equal("ID_NotEnoughCreditsForRoom", UI_MessageBox.instance.txtDescription.Text);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_Shop.instance.bActive);
		// The refusal happens before any Photon room is joined.
		Assert.Null(PhotonNetwork.room);
	}

	// More Rooms → Private room: the private rooms menu with the lobby's private rooms.
	static Menu_PrivateRooms PrivateRooms()
	{
		Tap(UnityEngine.Object.FindObjectOfType<Menu_MoreRooms>().btnPrivateRoom);
		// Assert.IsType returns the active menu already cast, so its buttons can be used.
		return Assert.IsType<Menu_PrivateRooms>(MainMenuManager.instance.activeObject);
	}

	/// <summary>
	/// Private room: a gem room the player's 40 gems cannot cover is refused, then a coin room with
	/// a 2000 bank and a password is created, with this client as master.
	/// </summary>
	[Fact]
	public void J33_CreateAPrivateRoom()
	{
		MenuScene(100000);
		Tap(PrivateRooms().btnCreateRoom);
		Box_CreateNewPrivateRoom box = Box_CreateNewPrivateRoom.instance;
		Until(() => box.bActive);
		// Too few gems for one step of the bank: the slider stays on its minimum, which the gems don't cover.
		GlobalVariables.Player.gems = 40;
		// Toggle changes are given 0.3 s to apply before the create button is tapped.
		box.toggleGems.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Engine.RunFor(0.3f);
		Tap(box.btnCreateRoom);
		Assert.Equal("ID_NotEnoughCredits", UI_MessageBox.instance.txtDescription.Text);
		Assert.Null(PhotonNetwork.room);
		Tap(UI_MessageBox.instance.btnEnter);
		box.toggleCoins.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Engine.RunFor(0.3f);
		box.sliderBankAmount.Value = 2;
		// Slider value 2 is shown as a 2000 minimum, and that becomes the room's minimum_bet.
		Assert.Equal("Minimum : 2000", box.txtBankAmount.Text);
		box.inputFieldPassword.text = "1234";
		Tap(box.btnCreateRoom);
		Until(() => MainMenuManager.instance.activeObject is InGameHUDMenu && Box_RoundRestart.instance.bActive);
		Assert.Equal("1234", PhotonNetwork.room.CustomProperties["password"]);
		Assert.Equal(2000, PhotonNetwork.room.CustomProperties["minimum_bet"]);
		Assert.Equal("Private", PhotonNetwork.room.CustomProperties["environment"]);
		// The creator of the room is its master client.
		Assert.True(PhotonNetwork.isMasterClient);
	}

	/// <summary>
	/// Joining a private gem room from the lobby list: only the room with a password is listed, a
	/// wrong password is refused, and the right one joins.
	/// </summary>
	[Fact]
	public void J33_JoinAPasswordRoom()
	{
		// A gem room that the player's gems cover and coins don't.
		MenuScene(100);
		// These properties are exposed to the lobby so that the list can read the password, bet
		// and type.
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable { { "password", "1234" }, { "minimum_bet", 100 }, { "bet_type", "gems" },
			{ "environment", "Private" } };
		PhotonServer.CreateRoom("Friends", new RoomOptions { MaxPlayers = 6, CustomRoomProperties = properties,
			CustomRoomPropertiesForLobby = new[] { "password", "minimum_bet", "bet_type", "environment" } }, "Friend", "friend");
		// A public room in the lobby must not appear in the private list.
		PhotonServer.CreateRoom("Yangon_1", new RoomOptions { MaxPlayers = 6, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "environment", "Yangon" } },
			CustomRoomPropertiesForLobby = new[] { "environment" } }, "Other", "other");
		RoomSelectionButton button = PrivateRooms().parent.GetComponentInChildren<RoomSelectionButton>(false);
		Assert.Single(button.transform.parent.GetComponentsInChildren<RoomSelectionButton>());
		Engine.Step();
		// One frame on, the row counts the friend who created the room: one of six.
		Assert.Equal("Players : 1/6", button.txtNumPlayers.Text);
		Tap(button.btnJoin);
		Until(() => Box_Password.instance.bActive);
		Box_Password.instance.inputPassword.text = "0000";
		Tap(Box_Password.instance.btnSubmit);
		Assert.Equal("ID_PasswordWrong", UI_MessageBox.instance.txtDescription.Text);
		Assert.Null(PhotonNetwork.room);
		Box_Password.instance.inputPassword.text = "1234";
		Tap(Box_Password.instance.btnSubmit);
		Until(() => MainMenuManager.instance.activeObject is InGameHUDMenu && Box_WaitingPlayers.instance.bActive);
		Assert.Equal("Friends", PhotonNetwork.room.Name);
		// The minimum bet is taken from the joined room, 100.
		Assert.Equal(100, (int)GlobalVariables.MinBetAmount);
	}

	/// <summary>
	/// A password room opened from a friend's room-info record joins by the record's room name once
	/// the password matches.
	/// </summary>
	[Fact]
	public void J33_JoinAFriendsPasswordRoom()
	{
		MenuScene(10000);
		PhotonServer.CreateRoom("Friends", new RoomOptions { MaxPlayers = 6, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "password", "1234" } } }, "Friend", "friend");
		// The room as the friend's /social/room_info record gives it.
		Box_Password.instance.Show(new PR_PlayerRoomInfo(JObject.Parse("{\"room_info\":{\"name\":\"Friends\",\"password\":\"1234\"}}")));
		Box_Password.instance.inputPassword.text = "1234";
		Tap(Box_Password.instance.btnSubmit);
		Until(() => PhotonNetwork.room != null);
		Assert.Equal("Friends", PhotonNetwork.room.Name);
	}

	// A betting spot of the roulette table.
	static RouletteBetButton BetSpot(string id)
	{
		// Looks up a spot by ButtonID; Single throws if no spot or more than one spot has that id.
		return UnityEngine.Object.FindObjectsOfType(typeof(RouletteBetButton)).Cast<RouletteBetButton>().Single(b => b.ButtonID == id);
	}

	/// <summary>
	/// Roulette: two 50 bets from 150 coins, a 200 chip refused and sent to the store, a spin into
	/// 17 that pays both bets, then a spin into 0 that pays nothing.
	/// </summary>
	[Fact]
	public void J34_PlayRoulette()
	{
		SignedInWithConfig(150);
		// A single coin pack, so the shop is expected to list one item.
		PR_Profile.ConfigIAP = "{\"coins\":[{\"sku\":\"coins_1000\",\"iap_type\":\"coin\",\"credits\":1000}]}";
		Engine.LoadScene("Roulette");
		Engine.Step();
		RouletteHUDMenu menu = RouletteHUDMenu.instance;
		RouletteBetButton seventeen = BetSpot("17"), black = BetSpot("Black");
		Engine.Step();
		menu.btnChip50.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Engine.RunFor(0.3f);
		// The table stays open for bets (nothing in the scene calls its SetupMenu).
		Assert.True(seventeen.gameObject.activeInHierarchy && menu.btnSpin.gameObject.activeInHierarchy);
		Tap(seventeen.btnBet);
		Tap(black.btnBet);
		// Two 50 bets leave 150 - 100 = 50.
		Assert.Equal(50, GlobalVariables.Player.credits);
		// Too few coins for a 200 chip: OK on the warning opens the coin store.
		menu.btnChip200.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Engine.RunFor(0.3f);
		// A 200 chip with 50 coins left brings up the warning.
		Tap(BetSpot("Red").btnBet);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_Shop.instance.bActive);
		Assert.Single(Box_Shop.instance.parentItems.GetComponentsInChildren<ShopItem>());
		Tap(menu.btnSpin);
		// Spinning records the stake with iap_id roulette_bet.
		Until(() => Sent("/v2/player/credits")?.Fields["iap_id"] == "roulette_bet");
		// The ball comes to rest in pocket 17 (the physics the stand-in leaves out): 50 x 36 on 17, 50 x 2 on black.
		RouletteBall.instance.num = 17;
		Until(() => Box_RouletteWinner.instance.bActive);
		// The win is 50 x 36 + 50 x 2 = 1800 + 100 = 1900.
		Assert.Equal("1900", Box_RouletteWinner.instance.txtWinAmount.text);
		Until(() => Sent("/v2/player/credits").Fields["iap_id"] == "roulette_won");
		// 1900 less the 10% commission gives 1710 credited.
		Assert.Equal("1710", Sent("/v2/player/credits").Fields["credits_to_add"]);

		// Zero: neither bet wins.
		Until(() => !Box_RouletteWinner.instance.bActive);
		Tap(menu.btnSpin);
		// The pocket is set after the spin has started, as the stopped ball would set it.
		RouletteBall.instance.num = 0;
		Until(() => Box_RouletteLoser.instance.bActive);
		// Zero adds no second roulette_won request; the ContainsKey guard skips requests that have
		// no iap_id.
		Assert.Equal(1, Server.Requests.Count(r => r.Fields.ContainsKey("iap_id") && r.Fields["iap_id"] == "roulette_won"));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// TapTap: three taps score three, the summary appears with no failed named calls, a late tap
	/// scores nothing, Vote starts a new game and Disconnect returns to Menu.
	/// </summary>
	[Fact]
	public void J35_PlayTapTap()
	{
		Engine.LoadScene("Game");
		Engine.Step();
		Assert.IsType<HUDMenu>(IngameMenuManager.instance.activeObject);
		for (int i = 0; i < 3; i++)
		{
			// A Began touch is held for one frame and then cleared, so each loop counts as a
			// separate new touch.
			Engine.Touches = new[] { new Touch { phase = TouchPhase.Began } };
			Engine.Step();
			Engine.Touches = null;
			Engine.Step();
		}
		Assert.Equal("Score : 3", GameTapTap.instance.txtScore.text);
		// The summary refreshes its race infos by name: the run's log tells of no method that couldn't be called.
		System.IO.StringWriter log = new System.IO.StringWriter();
		// Console output is captured while the summary appears and restored afterwards.
		System.IO.TextWriter output = Console.Out;
		Console.SetOut(log);
		Until(() => IngameMenuManager.instance.activeObject is SummaryMenu);
		Engine.RunFor(0.5f);
		Console.SetOut(output);
		Assert.DoesNotContain("couldn't be called", log.ToString());
		// The timer reads 0 when the summary appears.
		Assert.Equal("Time Left : 0", GameTapTap.instance.txtTimer.text);
		// Once time is up, a tap scores nothing.
		Engine.Touches = new[] { new Touch { phase = TouchPhase.Began } };
		Engine.Step();
		Engine.Touches = null;
		Engine.Step();
		Assert.Equal("Score : 3", GameTapTap.instance.txtScore.text);
		// Vote starts the next game.
		GameTapTap first = GameTapTap.instance;
		Tap(SummaryMenu.instance.btnVote);
		// Voting replaces the game object, so a new instance and the HUD are awaited.
		Until(() => GameTapTap.instance != first && IngameMenuManager.instance.activeObject is HUDMenu);
		// The new game also runs out its time into the summary.
		Until(() => IngameMenuManager.instance.activeObject is SummaryMenu);

		// Disconnect, confirmed, fades out and goes back to the menu.
		Tap(SummaryMenu.instance.btnDisconnect);
		// Disconnect first asks for confirmation.
		Until(() => Message() == "ID_DisconnectConfirm");
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Application.loadedLevelName == "Menu");
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Leaderboards: gift points by default with ranks shown as "#n", the next page, win rates
	/// switching to rank points, and a row opening that player's profile.
	/// </summary>
	[Fact]
	public void J36_CheckLeaderboards()
	{
		MenuScene(10000);
		// The single record carries both scores: gift_points 120 and rank_points 7.
		JObject aye = JObject.Parse("{\"_id\":{\"$oid\":\"p2\"},\"name\":\"Aye\",\"custom_data\":{\"gift_points\":120,\"rank_points\":7}}");
		Server.Store("/leaderboard/custom_data", new JArray(aye));
		// The same record answers the profile lookup.
		Server.Store("/player/info", aye);
		Tap(UnityEngine.Object.FindObjectOfType<Menu_MoreRooms>().btnAwards);
		LeaderboardsMenu menu = (LeaderboardsMenu)MainMenuManager.instance.activeObject;
		Until(() => menu.parentItems.GetComponentInChildren<LeaderboardItem>(false) != null);
		LeaderboardItem row = menu.parentItems.GetComponentInChildren<LeaderboardItem>(false);
		Assert.Equal("gift_points", Sent("/leaderboard/custom_data").Query["custom_data_field"]);
		Assert.Equal(new[] { "#1", "Aye", "120" }, new[] { row.txtRank.text, row.txtName.text, row.txtScore.text });
		Tap(menu.btnNextPage);
		// Pages hold ten rows, so page 2 begins at #11; the same row object is reused for it.
		Until(() => row.txtRank.text == "#11");

		menu.toggleWinRates.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		// The win-rates view requests rank_points and shows 7.
		Until(() => Sent("/leaderboard/custom_data").Query["custom_data_field"] == "rank_points" && row.txtScore.text == "7");
		Engine.RunFor(0.3f);
		Tap(row.btnItem);
		Until(() => Box_OtherPlayerProfile.instance.bActive && Sent("/player/info") != null);
		Assert.Equal("p2", Sent("/player/info").Query["player_id"]);
		Assert.Equal("Aye", Box_OtherPlayerProfile.instance.txtName.Text);
	}

	/// <summary>
	/// Level scores: all countries by default, then only the cached friends' ids once the Facebook
	/// toggle is on.
	/// </summary>
	[Fact]
	public void J36_LevelScoresLeaderboard()
	{
		SignIn();
		PR_Profile.Friends = "fb1,fb2";
		LeaderboardMenu menu = Build<LeaderboardMenu>(typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager));
		Server.Store("/player/level_scores", new JArray(JObject.Parse("{\"score\":50,\"fb_id\":\"fb1\"}")));
		Engine.Step();
		// SetupMenu is called directly once the menu has had a frame.
		menu.SetupMenu();
		// The data-not-available marker is hidden once scores arrive.
		Until(() => !menu.txtDataNotAvailable.activeSelf);
		Assert.Equal("all", Sent("/player/level_scores").Query["country_code"]);

		menu.btnFacebook.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Until(() => Sent("/player/level_scores").Query.ContainsKey("fb_ids"));
		// The friend ids are sent exactly as they are cached, comma-separated.
		Assert.Equal("fb1,fb2", Sent("/player/level_scores").Query["fb_ids"]);
	}

	/// <summary>
	/// Tournament menu: one board per category from the combinations reply, with paging, refresh,
	/// and stepping through tournament, clan war and boss fight.
	/// </summary>
	[Fact]
	public void J37_FollowTournamentsClanWarsAndBossFights()
	{
		MenuScene(10000);
		Server.SetReply("/combinations/leaderboards", "{\"code\":200,\"tournaments\":[{\"_id\":{\"$oid\":\"t1\"},\"category\":\"tournament\",\"name\":{\"mm\":\"Thingyan Cup\"}}],"
			+ "\"clan_wars\":[{\"_id\":{\"$oid\":\"c1\"},\"category\":\"clan_war\",\"name\":{\"mm\":\"Clan War\"}}],"
			+ "\"boss_fights\":[{\"_id\":{\"$oid\":\"b1\"},\"category\":\"boss_fight\",\"name\":{\"mm\":\"Dragon\"}}]}");
		// A count of 25 at ten rows per page gives three pages.
		Server.SetReply("/tournament/scores", "{\"code\":200,\"count\":25,\"message\":[{\"category\":\"tournament\",\"player_name\":\"Aye\",\"score\":300}]}");
		Server.SetReply("/clan_war/scores", "{\"code\":200,\"count\":10,\"message\":[{\"category\":\"clan_war\",\"clan\":{\"name\":\"Lions\"},\"score\":90}]}");
		Server.SetReply("/boss_fight/scores", "{\"code\":200,\"count\":10,\"message\":[{\"category\":\"boss_fight\",\"player_name\":\"Mya\",\"score\":40}]}");
		TournamentMenu menu = (TournamentMenu)MainMenuManager.instance.CreateBox(MenuType.TournamentMenu);
		Until(() => menu.parentItems.GetComponentInChildren<LeaderboardItem>(false) != null);
		LeaderboardItem row = menu.parentItems.GetComponentInChildren<LeaderboardItem>(false);
		Assert.Equal("t1", Sent("/tournament/scores").Query["tournament_id"]);
		Assert.Equal("Thingyan Cup", menu.txtTitle.Text);
		Assert.Equal("Page 1/3", menu.txtPageInfo.Text);
		// Ranks here have no "#" prefix.
		Assert.Equal(new[] { "1", "Aye", "300" }, new[] { row.txtRank.text, row.txtName.text, row.txtScore.text });
		// Refresh loads the board again.
		Tap(menu.btnRefresh);
		// Refresh makes a second scores request and rebuilds the rows.
		Until(() => Server.Requests.Count(r => r.Path.EndsWith("/tournament/scores")) == 2 && menu.parentItems.GetComponentInChildren<LeaderboardItem>(false) != null);
		Assert.Equal("Aye", row.txtName.text);
		Tap(menu.btnNextPage);
		Until(() => row.txtRank.text == "11");

		Engine.Step();
		// One frame lets the menu settle before Next moves on to the clan war.
		Tap(menu.btnNext);
		// Clan-war rows show the clan's name.
		Until(() => row.txtName.text == "Lions");
		Assert.Equal("c1", Sent("/clan_war/scores").Query["clan_war_id"]);
		Assert.Equal("Clan War", menu.txtTitle.Text);
		// A count of 10 fits on one page.
		Assert.Equal(new[] { "Page 1/1", "1" }, new[] { menu.txtPageInfo.Text, row.txtRank.text });
		// A clan-war row opens no earlier row's player.
		Tap(row.btnItem);
		// Tapping a clan row requests no player profile.
		Assert.Null(Sent("/player/info"));
		Tap(menu.btnNext);
		Until(() => row.txtName.text == "Mya");
		Assert.Equal("b1", Sent("/boss_fight/scores").Query["boss_fight_id"]);
	}

	/// <summary>
	/// Boss fight: its amount, title and time left, then inviting clan members, joining, and a 404
	/// on reopening that shows not-started instead of an old countdown.
	/// </summary>
	[Fact]
	public void J37_FightTheBoss()
	{
		MenuScene(10000);
		JObject fight = JObject.Parse("{\"_id\":{\"$oid\":\"b1\"},\"category\":\"boss_fight\",\"name\":{\"mm\":\"Dragon\"},\"credits\":5000,\"dealer_credits\":90000}");
		// Ending two days and one hour from now, the time left starts with "2d ".
		fight["end_date"] = DateTime.UtcNow.AddDays(2).AddHours(1);
		Server.Store("/boss_fight/first", fight);
		Tap(UnityEngine.Object.FindObjectOfType<Menu_MoreRooms>().btnBossFight);
		Box_BossFight box = Box_BossFight.instance;
		Until(() => box.txtAmount.Text == "5000");
		Assert.Equal("Dragon", box.txtTitle.Text);
		Assert.StartsWith("2d ", box.txtTimeLeft.Text);

		Tap(box.btnFight);
		Until(() => Box_BossFightInvites.instance.bActive);
		Tap(Box_BossFightInvites.instance.btnInviteClanMembers);
		Until(() => Box_ClanChat.instance.bActive);
		Tap(Box_BossFightInvites.instance.btnPlay);
		Until(() => Sent("/boss_fight/participate") != null);
		Assert.Equal("b1", Sent("/boss_fight/participate").Fields["boss_fight_id"]);
		// Playing records the participation and leads to the room list.
		Assert.IsType<GameSelectionMenu>(MainMenuManager.instance.activeObject);

		// Opened again with no boss fight on, it runs no countdown of the last one.
		Server.SetReply("/boss_fight/first", "{\"code\":404}");
		MainMenuManager.instance.CreateBox(MenuType.MoreRoomsMenu);
		Tap(UnityEngine.Object.FindObjectOfType<Menu_MoreRooms>().btnBossFight);
		Engine.RunFor(2f);
		// The same box, now without a fight, shows ID_NotStartedYet.
		Assert.Equal("ID_NotStartedYet", box.txtTimeLeft.Text);
	}
}
