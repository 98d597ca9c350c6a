// Jobs J26-J31: time-based bonuses, daily quests, real-world gifts, referrals, free coins and
// treasure chests, through the game's own screens.
using System;
using System.Linq;
using AldaRex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class RewardJobs : GameTest
{
	static readonly Type[] boxes = { typeof(SpawnManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox),
		typeof(SoundManager), typeof(Localisation), typeof(PR_PushNotificationsManager) };

	// Builds the screen with the boxes it uses, and lets the boxes' first hiding end (a box shown before then
	// is emptied by it), as a scene has settled before the user taps.
	static T BuildWith<T>(params Type[] others) where T : Component
	{
		T root = Build<T>(boxes.Concat(others).ToArray());
		Engine.RunFor(1);
		return root;
	}

	// A reply as the server words it: {"code": code, "message": message} plus other top-level fields.
	static string Reply(int code, string message, string extra = "")
	{
		return "{\"code\":" + code + ",\"message\":\"" + message + "\"" + extra + "}";
	}

	// The signed-in player with these fields, as PR_Profile caches it after a log-in and the server holds it.
	static void Player(JObject fields)
	{
		JObject player = JObject.Parse(PR_Profile.Player);
		player.Merge(fields);
		PR_Profile.Player = player.ToString();
		GlobalVariables.Player = PR_Player.Player;
		Server.StorePlayer(PR_Profile.AccessToken, fields);
	}


	// Taps OK on the message box shown (a new one is dropped while one shows).

	// A toast shows while its canvas is visible (it never sets bActive).
	static string Toast()
	{
		return ToastBox.instance.GetComponent<CanvasGroup>().alpha > 0 ? ToastBox.instance.txtToast.Text : null;
	}

	// Taps a tab toggle: one that is on goes off first, as another tab of its group would turn it off.

	[Fact]
	public void J26_ClaimTimeBasedBonuses()
	{
		SignIn(1000, 50);
		Server.SetReply("/player/check_daily_bonus", Reply(200, "OK"));
		Server.SetReply("/player/check_hourly_bonus", Reply(200, "OK"));
		Server.SetReply("/player/claim_hourly_bonus", Reply(200, "OK"));
		Box_DailyLoginBonus calendar = BuildWith<Box_DailyLoginBonus>(typeof(Box_HourlyChest), typeof(Box_DailyChest), typeof(Box_HourlyBonus), typeof(Box_BonusClaimed),
			typeof(Box_DailyBonus), typeof(Box_BuyCars), typeof(MainMenuManager), typeof(MyMainMenu), typeof(Box_SSOLogin), typeof(PR_OfflineCacheManager), typeof(MyConfigurationsManager));

		// The main menu opens for the player whose saved session resumes: the daily bonus box opens as the server
		// says the bonus is due (the date is recorded), the monthly calendar for a player who never claimed, and the
		// chests tell their time. The bonus box's buy-cars button opens the cars.
		Box_HourlyChest chest = Box_HourlyChest.instance;
		Until(() => Box_DailyBonus.instance.bActive && Sent("/player/last_bonus_date") != null && calendar.bActive
			&& chest.txtTime.Text == "ID_Ready" && Box_DailyChest.instance.txtTime.Text == "ID_Ready");
		Assert.NotNull(Sent("/user/authorize"));
		Assert.Equal("23", Sent("/player/check_daily_bonus").Query["hours_difference"]);
		Tap(Box_DailyBonus.instance.btnBuyCars);
		Until(() => Box_BuyCars.instance.bActive);

		// Day 1 of the calendar gives 1000 coins.
		DailyLoginItem[] days = calendar.parentItems.GetComponentsInChildren<DailyLoginItem>();
		Assert.Equal(30, days.Length);
		Assert.Equal("1K", days[0].txtBonusCredits.Text);
		Assert.True(days[0].objActive.activeSelf);
		Tap(calendar.btnClaimBonus);
		Until(() => Toast() == "ID_DailyBonusClaimed");
		Assert.Equal("1000", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("daily_login", Sent("/v2/player/credits").Fields["iap_id"]);
		Assert.Equal("last_bonus_login_date", Sent("/v2.1/player/custom_data").Fields["custom_data_field"]);
		Assert.Equal("bonus_day_index", Sent("/v2.1/player/custom_data/increase").Fields["custom_data_field"]);
		Until(() => !calendar.bActive);
		Assert.Equal(2000, GlobalVariables.Player.credits);

		// The hourly chest, ready, claims and shows the coins and gems won.
		Tap(chest.btnChest);
		Until(() => Box_BonusClaimed.instance.bActive && Sent("/v2/player/gems") != null);
		Assert.Equal("300", Box_BonusClaimed.instance.txtCoins.Text);
		Assert.Equal("1", Box_BonusClaimed.instance.txtGems.Text);
		Assert.Equal("300", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("1", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal("1", Sent("/player/claim_hourly_bonus").Fields["hours_difference"]);

		// The hourly bonus box checks when shown and claims its 600 coins.
		Box_HourlyBonus hourly = Box_HourlyBonus.instance;
		hourly.Show();
		Until(() => hourly.txtTime.Text == "ID_Ready");
		int claims = Server.Requests.Count(r => r.Path.EndsWith("/claim_hourly_bonus"));
		Tap(hourly.btnClaim);
		Until(() => !hourly.bActive && Sent("/player/last_hourly_bonus_date") != null);
		Assert.Equal(claims + 1, Server.Requests.Count(r => r.Path.EndsWith("/claim_hourly_bonus")));
		Assert.Equal("600", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Until(() => GlobalVariables.Player.credits == 2900);
		Assert.Empty(Engine.Exceptions);
	}

	// A bonus not ready yet counts down and refuses the tap; the daily chest, though ready, wants 10 gold chest
	// points that the player has not got.
	[Fact]
	public void J26_BonusNotReadyCountsDownAndTheDailyChestWantsGoldChestPoints()
	{
		SignIn();
		Box_HourlyChest chest = BuildWith<Box_HourlyChest>(typeof(Box_DailyChest), typeof(Box_BonusClaimed));
		Server.SetReply("/player/check_hourly_bonus", Reply(403, "Not yet", ",\"seconds\":90"));
		chest.CheckBonus();
		Until(() => chest.txtTime.Text == "00:01:30");
		Until(() => chest.txtTime.Text == "00:01:28");
		Tap(chest.btnChest);
		Until(() => Toast() == "ID_BonusNotReadyYet");
		Assert.Null(Sent("/player/claim_hourly_bonus"));

		Box_DailyChest daily = Box_DailyChest.instance;
		Server.SetReply("/player/check_daily_bonus", Reply(200, "OK"));
		daily.CheckBonus();
		Until(() => daily.txtTime.Text == "ID_Ready");
		Tap(daily.btnChest);
		Until(() => Message() == "ID_NotEnoughGoldChestPoints");
		Assert.Equal("23", Sent("/player/check_daily_bonus").Query["hours_difference"]);
		Assert.Null(Sent("/player/claim_daily_bonus"));
	}

	static JObject Quest(string id, string text, int times, int credits)
	{
		return new JObject { ["_id"] = new JObject { ["$oid"] = id }, ["type"] = "WinGames", ["num_times"] = times, ["credits"] = credits, ["gems"] = 1,
			["description"] = new JObject { ["en"] = text, ["mm"] = text } };
	}

	[Fact]
	public void J27_DoDailyQuests()
	{
		SignIn(1000, 50);
		PR_Profile.DailyQuestCompletions = "{\"q1\": 3, \"q2\": 1}";
		Server.Store("/daily_quests", new JArray(Quest("q1", "Win 3 games", 3, 500), Quest("q2", "Play 5 games", 5, 200)));
		Box_BottomBar bar = BuildWith<Box_BottomBar>(typeof(Box_DailyQuests));
		Box_DailyQuests box = Box_DailyQuests.instance;
		Func<DailyQuestItem[]> rows = () => box.parentItems.GetComponentsInChildren<DailyQuestItem>();
		Func<string, DailyQuestItem> row = title => rows().Single(r => r.txtTitle.Text == title);

		Toggle(bar.btnDailyQuests);
		Until(() => box.bActive && rows().Length == 2);
		Assert.Equal("20", Sent("/daily_quests").Query["count_per_page"]);
		Assert.Equal("Completed 3/3", row("Win 3 games").txtStatus.Text);
		Assert.True(row("Win 3 games").btnClaim.gameObject.activeSelf);
		Assert.Equal("Completed 1/5", row("Play 5 games").txtStatus.Text);
		Assert.False(row("Play 5 games").btnClaim.gameObject.activeSelf);
		Assert.True(row("Play 5 games").objProgressBar.activeSelf);
		Until(() => box.txtNextQuest.Text.StartsWith("ID_NewQuestsAvailableIn\n"));

		Tap(row("Win 3 games").btnClaim);
		Until(() => row("Win 3 games").txtStatus.Text == "ID_AlreadyClaimed");
		Assert.Equal("q1", Sent("/daily_quest/claim").Fields["daily_quest_id"]);
		Assert.False(row("Win 3 games").btnClaim.gameObject.activeSelf);
		Assert.Equal(1000, GlobalVariables.Player.credits);
		Assert.Equal("Tester", GlobalVariables.Player.name);

		// Opened again, the claimed quest shows it and offers no second claim.
		Tap(box.btnBack);
		Engine.RunFor(1);
		Toggle(bar.btnDailyQuests);
		Until(() => box.bActive && rows().Length == 2);
		Assert.Equal("ID_AlreadyClaimed", row("Win 3 games").txtStatus.Text);
		Assert.False(row("Win 3 games").btnClaim.gameObject.activeSelf);
		Assert.Single(Server.Requests.Where(r => r.Path == "/daily_quest/claim"));
		Assert.Empty(Engine.Exceptions);
	}

	// The signed-in user with these fields, as PR_Profile caches it after a log-in.
	static void User(JObject fields)
	{
		JObject user = JObject.Parse(PR_Profile.User);
		user.Merge(fields);
		PR_Profile.User = user.ToString();
		GlobalVariables.User = PR_User.User;
	}

	// The configurations as ConfigurationsManager caches the GET replies ("game", "iap", global settings) in
	// PR_Profile, synced a moment ago.
	static void Configs(JObject game, JObject globalSettings)
	{
		PR_Profile.ConfigGame = game.ToString();
		PR_Profile.ConfigIAP = "{}";
		PR_Profile.ConfigGlobalSettings = globalSettings.ToString();
		PR_Profile.ConfigLastUpdateTime = DateTime.UtcNow.ToString();
	}

	static JObject Gift(string name, string type, int amount, int points)
	{
		return new JObject { ["name"] = name, ["type"] = type, ["amount"] = amount, ["required_credits"] = points, ["icon"] = "mpt_1000" };
	}

	[Fact]
	public void J28_ClaimRealWorldGifts()
	{
		SignIn(10000, 50);
		Player(new JObject { ["custom_data"] = new JObject { ["gift_points"] = 5000 } });
		User(new JObject { ["ph_mpt"] = "09420000001", ["ph_mpt_verified"] = true });
		Configs(new JObject(), new JObject { ["gifts"] = new JArray(Gift("MPT 1000", "ph_bill_mpt", 1000, 3000),
			Gift("Ooredoo 1000", "ph_bill_ooredoo", 1000, 2500), Gift("MPT 10000", "ph_bill_mpt", 10000, 8000), Gift("Mug", "prize", 1, 2000)) });
		Tab_MyProfile profile = BuildWith<Tab_MyProfile>(typeof(MyConfigurationsManager), typeof(IconManager), typeof(Box_ClaimGifts),
			typeof(Box_ConfirmClaimGifts), typeof(Box_GiftPointsNeeded), typeof(Box_PhoneNumVerification), typeof(Box_Gifts), typeof(Box_ExchangePhoneBills), typeof(Box_GiftDetails));
		Until(() => MyConfigurationsManager.instance.GetGifts().Count == 4);
		Box_ClaimGifts gifts = Box_ClaimGifts.instance;
		Func<string, GiftItem> gift = price => gifts.parentItem.GetComponentsInChildren<GiftItem>().Single(g => g.txtPrice.Text == price);

		// The local tab lists the phone-bill gifts.
		Tap(profile.btnGetGifts);
		Until(() => gifts.bActive);
		Assert.Equal(3, gifts.parentItem.GetComponentsInChildren<GiftItem>().Length);

		// Too few gift points for the 8000-point gift.
		Tap(gift("8000").btnItem);
		Until(() => Box_GiftPointsNeeded.instance.bActive);
		Assert.Equal("5000 / 8000", Box_GiftPointsNeeded.instance.txtGifts.Text);

		// No Ooredoo number yet: verify one first.
		Tap(gift("2500").btnItem);
		Until(() => Box_PhoneNumVerification.instance.bActive);
		Assert.False(Box_ConfirmClaimGifts.instance.bActive);

		// The MPT gift, with the verified MPT number, is asked for by hand, and its points are taken off.
		Tap(gift("3000").btnItem);
		Box_ConfirmClaimGifts confirm = Box_ConfirmClaimGifts.instance;
		Until(() => confirm.bActive);
		Assert.Equal("1000Ks", confirm.txtPrice.Text);
		Tap(confirm.btnConfirm);
		Until(() => Message() == "ID_BillRequestCompleted");
		GameServerStandIn.Request sent = Sent("/gift/request_manual");
		Assert.Equal("ph_bill_mpt", sent.Fields["type"]);
		Assert.Equal("1000", sent.Fields["amount"]);
		Assert.Equal("09420000001", sent.Fields["ph_no"]);
		Assert.Equal("3000", sent.Fields["required_credits"]);
		Assert.Equal("false", sent.Fields["is_bill_point"]);
		Assert.Equal(2000, PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "gift_points"));
		CloseMessage();

		// A gift that is no phone bill is exchanged for bill points (no screen in the code confirms one yet).
		confirm.Show(new PR_Gift(Gift("Mug", "prize", 1, 2000)), string.Empty);
		Engine.RunFor(0.5f);
		Tap(confirm.btnConfirm);
		Until(() => Box_GiftDetails.instance.bActive);
		Assert.Equal(new[] { "prize", "1", "2000" }, new[] { "type", "amount", "required_points" }.Select(f => Sent("/gift/bill_points").Fields[f]));
		Assert.Equal("1Ks", Box_GiftDetails.instance.txtPrice.Text);

		// An Ooredoo number not verified yet: confirming asks to verify it, and verifying it claims no bill payment.
		Box_GiftDetails.instance.Hide();
		Player(new JObject { ["custom_data"] = new JObject { ["gift_points"] = 5000 } });
		User(new JObject { ["ph_ooredoo"] = "09970000002" });
		Tap(gift("2500").btnItem);
		Until(() => confirm.bActive);
		Tap(confirm.btnConfirm);
		Box_PhoneNumVerification verification = Box_PhoneNumVerification.instance;
		Until(() => verification.bActive);
		verification.inputPhoneNum.text = "09970000002";
		verification.inputVerificationCode.text = "48213";
		Tap(verification.btnVerify);
		Until(() => !verification.bActive);

		// The gifts already claimed.
		Tap(profile.btnViewGifts);
		Until(() => Box_Gifts.instance.spawnPoint.GetComponentsInChildren<ClaimedGiftItem>().Length == 2);
		Assert.Equal(new[] { "1000Ks", "1Ks" }, Box_Gifts.instance.spawnPoint.GetComponentsInChildren<ClaimedGiftItem>().Select(g => g.txtPrice.Text));
		Assert.Equal("20", Sent("/player/gifts").Query["count_per_page"]);

		// 300 bill points are too few for a phone bill (500).
		Player(new JObject { ["custom_data"] = new JObject { ["bill_points"] = 300 } });
		Box_ExchangePhoneBills.instance.Show();
		Engine.RunFor(0.5f);
		Tap(Box_ExchangePhoneBills.instance.btnMPT);
		Until(() => Message() != null);
		Assert.Equal("ID_NotEnoughBillPoints", Message());
		CloseMessage();

		// A reply that is no JSON object (a proxy's error page) is shown as it came.
		Server.SetReply("/gift/request_manual", "<html>Bad Gateway</html>");
		User(new JObject { ["ph_mpt_verified"] = true });
		confirm.Show(new PR_Gift(Gift("MPT 1000", "ph_bill_mpt", 1000, 3000)), "09420000001");
		Engine.RunFor(0.5f);
		Tap(confirm.btnConfirm);
		Until(() => Message() == "<html>Bad Gateway</html>");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J29_UseReferrals()
	{
		SignIn(1000, 50);
		Server.Store("/referrals", new JArray(new JObject { ["name"] = "Friend One" }));
		Server.Store("/referral/sales", new JArray(new JObject { ["player"] = new JObject { ["name"] = "Buyer One" },
			["iap_item"] = new JObject { ["credits"] = 10000, ["iap_type"] = "coin" } }));
		Server.SetReply("/referral/info", "{\"code\":200,\"message\":\"OK\",\"credits\":500,\"gems\":3}");
		Box_MoreProfile more = BuildWith<Box_MoreProfile>(typeof(Box_Referrals), typeof(Box_Referral_Players), typeof(Box_Referral_Sales), typeof(Box_Referral_Claims), typeof(Tab_MyProfile), typeof(Box_EnterReferralCode), typeof(Box_RefereeInfo));
		Box_Referrals referrals = Box_Referrals.instance;

		// The referred players, their purchases and the points to claim.
		Tap(more.btnReferrals);
		Box_Referral_Players players = referrals.objPlayers.GetComponent<Box_Referral_Players>();
		Until(() => referrals.bActive && players.scroller.GetComponentsInChildren<ReferralPlayerItem>().Length == 1);
		Assert.Equal("Friend One", players.scroller.GetComponentsInChildren<ReferralPlayerItem>()[0].txtTitle.Text);
		Toggle(referrals.toggleTransactions);
		Assert.False(referrals.objPlayers.activeSelf);
		ReferralSaleItem sale = referrals.objTransactions.GetComponent<Box_Referral_Sales>().scroller.GetComponentsInChildren<ReferralSaleItem>().Single();
		Assert.Equal("Buyer One", sale.txtTitle.Text);
		Assert.Equal("500", sale.txtCommision.Text);
		Toggle(referrals.toggleClaims);
		Box_Referral_Claims claims = referrals.objClaims.GetComponent<Box_Referral_Claims>();
		Until(() => claims.txtClaimAmount.Text == "You'll receive 500 coins");
		Tap(claims.btnClaim);
		Until(() => Message() == "ID_CoinsAdded");
		Assert.Equal("coin", Sent("/referral/claim_all").Fields["type"]);
		Assert.Equal("ID_Coins : 0", claims.txtCoins.Text);
		Assert.Equal(1000, GlobalVariables.Player.credits);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		CloseMessage();

		// A referee code: one too short is refused before sending, a good one names the referrer.
		Tab_MyProfile profile = Tab_MyProfile.instance;
		Box_EnterReferralCode enter = Box_EnterReferralCode.instance;
		Tap(profile.btnEnterReferralCode);
		Until(() => enter.bActive);
		enter.inputCode.text = "abc";
		Tap(enter.btnEnterCode);
		Until(() => Message() == "ID_FieldValidatoion");
		Assert.Null(Sent("/referral/referee_code"));
		CloseMessage();
		JObject player = JObject.Parse(PR_Profile.Player);
		player["referee_code"] = "FRIEND1";
		player["referee_player"] = new JObject { ["name"] = "Aung Aung" };
		Server.SetReply("/referral/referee_code", new JObject { ["code"] = 200, ["message"] = "OK", ["player"] = player, ["referee_player"] = player["referee_player"] }.ToString());
		enter.inputCode.text = " FRIEND1 ";
		Tap(enter.btnEnterCode);
		Until(() => Message() == "ID_ReferralCodeSuccessful");
		Assert.Equal("FRIEND1", Sent("/referral/referee_code").Fields["referee_code"]);
		Until(() => !enter.bActive);
		Tap(profile.btnEnterReferralCode);
		Until(() => Box_RefereeInfo.instance.bActive);
		Assert.Equal("Aung Aung", Box_RefereeInfo.instance.txtReferee.Text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J30_EarnFreeCoinsByRatingSharingAndInviting()
	{
		SignIn(1000, 50);
		Configs(new JObject { ["configs"] = new JObject { ["bonus_facebook_share"] = 50000, ["bonus_facebook_invite"] = 1000 } }, new JObject());
		// Signed in to Facebook earlier (J2).
		Facebook.Unity.FB.StandInUser = new Facebook.Unity.FBStandInUser { Id = "10001", Name = "Tester" };
		Facebook.Unity.FB.LogInWithReadPermissions(new[] { "public_profile", "email" });
		Box_EarnFreeCoins box = BuildWith<Box_EarnFreeCoins>(typeof(FacebookManager), typeof(MyConfigurationsManager), typeof(PR_AdsManager), typeof(AnalyticsManager));
		Until(() => MyConfigurationsManager.instance.BonusFacebookShare > 0 && Facebook.Unity.FB.IsLoggedIn);
		box.Show();
		Until(() => box.bActive);

		// Rating opens the store page.
		Tap(box.btnRateGame);
		Assert.Equal(Config_Links.GetStoreLink(), Engine.OpenedURLs.Single());

		// The first share on Facebook gives the configured coins and is counted.
		Tap(box.btnShareOnFacebook);
		Until(() => Message() == "ID_Reward_ShareFacebook");
		Assert.Equal("50000", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("facebook_share", Sent("/v2/player/credits").Fields["iap_id"]);
		Assert.Equal("share_count", Sent("/v2.1/player/custom_data/increase").Fields["custom_data_field"]);
		CloseMessage();

		// Inviting friends gives at least 5000 coins and is counted.
		Tap(box.btnInviteFriends);
		Until(() => Message() == "ID_Reward_FriendsInvited");
		Assert.Equal("5000", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("invite_count", Sent("/v2.1/player/custom_data/increase").Fields["custom_data_field"]);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		CloseMessage();

		// A second share, the first one counted, is not rewarded.
		Player(new JObject { ["custom_data"] = new JObject { ["share_count"] = 1 } });
		Tap(box.btnShareOnFacebook);
		Until(() => Message() == "ID_ShareLimitReached");
		Assert.Equal(2, Server.Requests.Count(r => r.Path == "/v2/player/credits"));
		CloseMessage();

		// The rewarded video is not ready.
		Tap(box.btnWatchVideo);
		Until(() => Message() == "ID_RewardVideoNotReady");
		Assert.Empty(Engine.Exceptions);
	}

	static JObject Reward(string id, string type, string title)
	{
		return new JObject { ["_id"] = new JObject { ["$oid"] = id }, ["type"] = type, ["title"] = new JObject { ["mm"] = title, ["en"] = title } };
	}

	[Fact]
	public void J31_OpenTreasureChestsWithKeys()
	{
		SignIn(1000, 50);
		Player(new JObject { ["keys"] = 12 });
		Server.Store("/rewards", new JArray(Reward("r1", "coin001", "500 Coins"), Reward("r2", "gem001", "5 Gems"),
			Reward("r3", "coin003", "3000 Coins"), Reward("r4", "gem003", "30 Gems")));
		Server.SetReply("/reward/claim_info", new JObject { ["can_claim"] = false });
		Box_ExploreChests box = BuildWith<Box_ExploreChests>(typeof(Box_ItemReceived), typeof(Box_Rewards), typeof(Box_ClaimRewardPhoneBill));
		box.Show();
		Until(() => box.bActive);
		Assert.Equal("12", box.txtMyKeys.Text);
		Assert.Equal("5", box.txtKeys.Text);

		// The 12-key chest: the rewards, whether a bill can be won, then a claim of one of its coin or gem rewards.
		Tap(box.btnNext);
		Assert.Equal("12", box.txtKeys.Text);
		JObject player = JObject.Parse(PR_Profile.Player);
		player["keys"] = 0;
		Server.SetReply("/reward/claim", player);
		Tap(box.btnBuy);
		Until(() => Box_ItemReceived.instance.bActive);
		Assert.Equal("20", Sent("/rewards").Query["count_per_page"]);
		Assert.NotNull(Sent("/reward/claim_info"));
		GameServerStandIn.Request claim = Sent("/reward/claim");
		Assert.Equal("12", claim.Fields["required_keys"]);
		Assert.Contains(claim.Fields["reward_id"], new[] { "r3", "r4" });
		Assert.Equal(claim.Fields["reward_id"] == "r3" ? "3000 Coins" : "30 Gems", Box_ItemReceived.instance.txtTitle.Text);
		Assert.Equal("0", box.txtMyKeys.Text);

		// Without keys the chest is refused.
		Tap(box.btnBuy);
		Until(() => Message() == "ID_NotEnoughKeys");
		Assert.Single(Server.Requests.Where(r => r.Path == "/reward/claim"));
		Assert.Empty(Engine.Exceptions);
	}

	// Opened after the rewards list (which loads the rewards the chests share), a chest claims one of its rewards.
	[Fact]
	public void J31_OpenAChestAfterTheRewardsList()
	{
		SignIn(1000, 50);
		Player(new JObject { ["keys"] = 5 });
		Server.Store("/rewards", new JArray(Reward("r1", "coin001", "500 Coins"), Reward("r2", "gem001", "5 Gems")));
		Box_ExploreChests box = BuildWith<Box_ExploreChests>(typeof(Box_ItemReceived), typeof(Box_Rewards), typeof(Box_ClaimRewardPhoneBill));
		box.Show();
		Until(() => box.bActive);
		Tap(box.btnInfo);
		Box_Rewards list = Box_Rewards.instance;
		Until(() => list.bActive && list.parentItems.GetComponentsInChildren<RewardItem>().Length == 2);
		Tap(list.btnBack);
		Until(() => box.bActive && !list.bActive);

		JObject player = JObject.Parse(PR_Profile.Player);
		player["keys"] = 0;
		Server.SetReply("/reward/claim", player);
		Tap(box.btnBuy);
		Until(() => Box_ItemReceived.instance.bActive);
		Assert.Equal("5", Sent("/reward/claim").Fields["required_keys"]);
		Assert.Contains(Sent("/reward/claim").Fields["reward_id"], new[] { "r1", "r2" });
		Assert.Single(Server.Requests.Where(r => r.Path == "/rewards"));
		Assert.Empty(Engine.Exceptions);
	}
}
