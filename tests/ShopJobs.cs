// Jobs J20-J25: shop, local payments, promotion packages, exchange, bank and auctions, through the game's own
// screens. Money never pays unless a test's own StandInStore.PayNextPurchase call pays that one purchase.
using System;
using System.Linq;
using AldaRex;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class ShopJobs : GameTest
{
	static readonly Type[] boxes = { typeof(MyConfigurationsManager), typeof(SpawnManager), typeof(PR_IAPManager), typeof(BusyIndicatorBox),
		typeof(UI_MessageBox), typeof(ToastBox), typeof(SoundManager) };

	static JObject Title(string text)
	{
		return new JObject { ["en"] = text, ["mm"] = text, ["my"] = text };
	}

	// The configurations as ConfigurationsManager caches the GET /configurations replies ("game", "iap") and the
	// global settings in PR_Profile, synced a moment ago.
	static void Configs(params JObject[] telecoms)
	{
		PR_Profile.ConfigIAP = new JObject {
			["coins"] = new JArray(new JObject { ["sku"] = "coins_1000", ["iap_type"] = "coin", ["credits"] = 1000, ["gems"] = 50, ["title"] = Title("{0} Coins") }),
			["gems"] = new JArray(new JObject { ["sku"] = "gems_100", ["iap_type"] = "gem", ["type"] = "consumable", ["credits"] = 100, ["title"] = Title("{0} Gems"),
				["price"] = new JObject { ["mm"] = 1000, ["en"] = 0.99 }, ["iap_ids"] = new JObject { ["playstore_id"] = "play.gems100" } }) }.ToString();
		PR_Profile.ConfigGame = new JObject { ["exchange_rates"] = new JObject { ["coins_to_gems"] = 0.1, ["gems_to_coin"] = 20 } }.ToString();
		PR_Profile.ConfigGlobalSettings = new JObject { ["telecom_payments"] = new JArray(telecoms), ["telecom_numbers"] = new JArray("MPT") }.ToString();
		PR_Profile.ConfigLastUpdateTime = DateTime.UtcNow.ToString();
	}

	// The cached configurations parsed (off the main thread, the global settings last), and the boxes hidden at start
	// settled (a box shown while its start-up hide ends would be emptied after).
	static void Parsed()
	{
		Until(() => MyConfigurationsManager.instance.GetTelcomNumbers().Count == 1);
		Engine.RunFor(1f);
	}

	// The server answers this call with the signed-in player at these balances, as it answers a call that changes them.
	static JObject Balances(string path, long credits, long gems)
	{
		JObject player = JObject.Parse(PR_Profile.Player);
		player["credits"] = credits;
		player["gems"] = gems;
		Server.SetReply(path, player);
		return player;
	}



	static void CloseMessage()
	{
		UI_MessageBox.instance.Hide();
		Until(() => !UI_MessageBox.instance.bActive);
		Engine.RunFor(0.3f);
	}

	static ShopItem[] Rows(Box_Shop shop)
	{
		return shop.parentItems.GetComponentsInChildren<ShopItem>();
	}

	[Fact]
	public void J20_BuyCoinsGemsAndBadgesInTheShop()
	{
		SignIn(1000, 500);
		Configs();
		Scenes.Inspect = c => { if (c is PR_Config) ((PR_Config)c).locale = "en"; };
		Server.Store("/sellable_items", new JArray(new JObject { ["_id"] = "b1", ["type"] = "badge", ["gems"] = 30, ["title"] = Title("Star") }));
		Box_BottomBar bar = Build<Box_BottomBar>(boxes.Concat(new[] { typeof(Box_Shop) }).ToArray());
		Box_Shop shop = Box_Shop.instance;
		Parsed();

		Toggle(bar.btnStore);
		Until(() => shop.bActive);
		Assert.Equal("1000", shop.txtCoins.Text);
		Assert.Equal("100 Gems", Rows(shop).Single().txtTitle.Text);

		// Gems for money off the "mm" network: Unity IAP (the billing stand-in) did not start, so nothing is bought.
		Tap(Rows(shop)[0].btnBuy);
		Until(() => Message() != null);
		Assert.Equal("AppNotKnown", Message());
		Assert.NotNull(Sent("/check_connection"));
		Assert.Contains("gems_100", Sent("/attempted_sales").Fields["iap_item"]);
		Assert.Null(Sent("/v2/player/gems"));
		CloseMessage();

		// Reopened with the test's own payment: the store starts and the gems are added.
		StandInStore.PayNextPurchase("play.gems100");
		shop.Show();
		Tap(Rows(shop)[0].btnBuy);
		Until(() => Message() != null);
		Assert.Equal("ID_TransactionSuccessful", Message());
		Assert.Equal("100", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal(600, GlobalVariables.Player.gems);
		Assert.Equal("600", shop.txtGems.Text);
		CloseMessage();

		// Coins paid with gems: the gems are taken, then the coins added.
		Toggle(shop.btnCoins);
		Tap(Rows(shop).Single().btnBuy);
		Until(() => Sent("/v2/player/credits") != null && Message() != null);
		Assert.Equal("-50", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal("1000", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Until(() => shop.txtCoins.Text == "2000");
		CloseMessage();

		// Badges come from the server and are paid with gems; an owned one shows "Using".
		Toggle(shop.btnBadges);
		Until(() => Rows(shop).Length == 1);
		Assert.Equal("badge", Sent("/sellable_items").Query["type"]);
		JObject owner = Balances("/sellable_item/buy", 2000, 520);
		owner["sellable_item_ids"] = new JArray("b1");
		Server.SetReply("/sellable_item/buy", owner);
		Tap(Rows(shop)[0].btnBuy);
		Until(() => Message() != null);
		Assert.Equal("b1", Sent("/sellable_item/buy").Fields["sellable_item_id"]);
		Assert.Equal("ID_TransactionSuccessful", Message());
		Assert.True(Rows(shop)[0].objUsing.activeSelf);
		// Cars show in the large row.
		Server.Store("/sellable_items", new JArray(new JObject { ["_id"] = "c1", ["type"] = "car", ["gems"] = 300, ["title"] = Title("Jeep") }));
		Toggle(shop.btnCars);
		Until(() => Rows(shop).Length == 1 && Rows(shop)[0].txtTitle.Text == "Jeep");
		Assert.Equal("car", Sent("/sellable_items").Query["type"]);
		Toggle(shop.btnStickers);
		Until(() => Sent("/sticker_groups") != null);
		Assert.Empty(Engine.Exceptions);
	}

	static JObject Telecom(string type, string networks = "mm", bool published = true)
	{
		return new JObject { ["type"] = type, ["platforms"] = "android", ["network_codes"] = networks, ["published"] = published, ["number"] = "8405", ["title"] = Title(type) };
	}

	// A money purchase of gems from the shop, which on the "mm" network goes to the local payment providers: the
	// MyPlay host's methods, or when it can't be reached (billing.example, off this machine) the configured ones.
	static ProviderItem[] Providers()
	{
		Box_Shop.instance.Show(ShopItemType.Gems);
		Engine.Step();
		Tap(Rows(Box_Shop.instance)[0].btnBuy);
		Until(() => Box_PaymentProviders.instance.bActive);
		Engine.RunFor(0.5f);
		if (Message() == "ID_ConnectionError")
			CloseMessage();
		return Box_PaymentProviders.instance.parentItems.GetComponentsInChildren<ProviderItem>();
	}

	static void Verified(string telecom)
	{
		JObject user = JObject.Parse(PR_Profile.User);
		user["ph_" + telecom + "_verified"] = true;
		PR_Profile.User = user.ToString();
		GlobalVariables.User = PR_User.User;
	}

	[Fact]
	public void J21_PayForGemsWithATopupCardEasyPointsOrThePhoneBill()
	{
		SignIn(1000, 500);
		Configs(Telecom("topup_cards"), Telecom("ooredoo", "mm", false), Telecom("easypoints"), Telecom("coda", "th"), Telecom("mpt"));
		Build<Box_Shop>(boxes.Concat(new[] { typeof(Box_PaymentProviders), typeof(Box_BottomBar), typeof(Box_TopupCardPayment), typeof(Box_Easypoint),
			typeof(Box_PhoneNumber), typeof(Box_WaitingSMS), typeof(Box_PaymentDetails), typeof(Localisation) }).ToArray());
		Parsed();
		Func<string, ProviderItem> row = title => Providers().Single(r => r.txtTitle.Text == title);

		ProviderItem[] rows = Providers();
		Assert.Equal(new[] { "easypoints", "mpt", "topup_cards" }, rows.Select(r => r.txtTitle.Text).OrderBy(t => t));
		Assert.Equal("Buying 100 gem(s) for 1000Ks", Box_PaymentProviders.instance.txtTitle.Text);

		// Top-up card: the carrier toggles choose the card's telecom; a card the server refuses counts two strikes.
		Tap(rows.Single(r => r.txtTitle.Text == "topup_cards").btnItem);
		Box_TopupCardPayment topup = Box_TopupCardPayment.instance;
		Until(() => topup.bActive);
		topup.inputTopupCode.text = "123456789012345678";
		Server.SetReply("/payment/topup_card", (object)"Invalid card", 400);
		Toggle(topup.toggleOoredoo);
		Tap(topup.btnSend);
		Until(() => PR_Profile.InvalidTopupUsedCount == 2);
		Assert.Equal("Ooredoo", Sent("/payment/topup_card").Fields["telecom_type"]);
		Assert.Equal("Using Invalid Topup Code", Sent("/player/reports").Fields["message"]);
		Toggle(topup.toggleBelverex);
		Tap(topup.btnSend);
		Until(() => PR_Profile.InvalidTopupUsedCount == 4);
		Assert.Equal("Belverex", Sent("/payment/topup_card").Fields["telecom_type"]);
		Assert.Null(Sent("/v2/player/gems"));
		Toggle(topup.toggleMPT);
		Server.SetReply("/payment/topup_card", new JObject());
		Tap(topup.btnSend);
		Until(() => Message() != null);
		Assert.Equal("MPT", Sent("/payment/topup_card").Fields["telecom_type"]);
		Assert.Equal("100", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal("ID_TransactionSuccessful", Message());
		Assert.Equal(600, GlobalVariables.Player.gems);
		Assert.Equal(0, PR_Profile.InvalidTopupUsedCount);
		CloseMessage();

		// EasyPoints: the code is redeemed for the item's price; only a confirmed redemption ("00") adds gems.
		Tap(row("easypoints").btnItem);
		Box_Easypoint easypoint = Box_Easypoint.instance;
		Until(() => easypoint.bActive);
		easypoint.inputCodes.text = "EP12345";
		Tap(easypoint.btnSubmit);
		Until(() => Sent("/easypoints/redeem") != null);
		Engine.RunFor(1f);
		Assert.True(easypoint.bActive);
		Assert.Single(Server.Requests.Where(r => r.Path == "/v2/player/gems"));
		Server.SetReply("/easypoints/redeem", new JObject { ["ConfirmRes"] = new JObject { ["ResCode"] = "00" } });
		Tap(easypoint.btnSubmit);
		Until(() => !easypoint.bActive && Message() != null);
		Assert.Equal(new[] { "EP12345", "1000" }, new[] { Sent("/easypoints/redeem").Fields["digital_code"], Sent("/easypoints/redeem").Fields["amount"] });
		Assert.Equal(2, Server.Requests.Count(r => r.Path == "/v2/player/gems"));
		CloseMessage();

		// Phone bill: an unverified number is asked for first; a verified one starts the carrier payment (price + 10%).
		ProviderItem mpt = row("mpt");
		Tap(mpt.btnItem);
		Until(() => Box_PhoneNumber.instance.bActive);
		Assert.Null(Sent("/payment/phone_bill/start"));
		Verified("mpt");
		Tap(mpt.btnItem);
		Until(() => Box_WaitingSMS.instance.bActive);
		Request bill = Sent("/payment/phone_bill/start");
		Assert.Equal(new[] { "mpt", "8405", "1100", "100" }, new[] { "telecom", "sender_ph_no", "amount_to_pay", "gems_to_add" }.Select(f => bill.Fields[f]));

		// The MyPlay host on this machine lists its methods for this item (once the box, closed by the bill payment,
		// has done hiding); its top-up sends the code for this item.
		Engine.RunFor(1f);
		PR_Config.myplayHost = Server.Url + "/";
		Server.SetReply("/payments.php", "{\"payid\":7,\"methods\":[{\"type\":\"topup\"}]}");
		Assert.Equal(4, Providers().Length);
		Tap(row("ID_MyPlay_BelverexTopup_Title").btnItem);
		Assert.Equal(new[] { "UID001", "gems_100", "1000", PR_Config.instance.GetCallbackURL("gems_100", "my_play", "consumable", 1000) },
			new[] { "id", "sku", "price", "callback" }.Select(f => Sent("/payments.php").Query[f]));
		Box_PaymentDetails details = Box_PaymentDetails.instance;
		Until(() => details.bActive);
		details.inputCodes.text = "5551234";
		Tap(details.btnPay);
		Until(() => Sent("/topup.php") != null);
		Assert.Equal(new[] { "UID001", "5551234", "gems_100" }, new[] { "id", "code", "sku" }.Select(f => Sent("/topup.php").Query[f]));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J21_FiveInvalidTopupCodesBanThePlayer()
	{
		SignIn();
		Configs();
		Box_TopupCardPayment topup = Build<Box_TopupCardPayment>(boxes.Concat(new[] { typeof(Localisation) }).ToArray());
		Parsed();
		GlobalVariables.iapItem = new IAPItem((JObject)JObject.Parse(PR_Profile.ConfigIAP)["gems"][0]);
		topup.Show();
		Engine.RunFor(0.3f);
		topup.inputTopupCode.text = "12345";
		Tap(topup.btnSend);
		Until(() => Message() != null);
		Assert.Equal("ID_InvalidTopupCodeBannedMessage", Message());
		Assert.Equal(1, PR_Profile.InvalidTopupUsedCount);
		Assert.Null(Sent("/payment/topup_card"));
		CloseMessage();

		topup.inputTopupCode.text = "123456789012345678";
		Server.SetReply("/payment/topup_card", (object)"Invalid card", 400);
		Tap(topup.btnSend);
		Until(() => PR_Profile.InvalidTopupUsedCount == 3);
		Assert.Null(Message());
		Tap(topup.btnSend);
		Until(() => Sent("/player/ban") != null && Message() != null);
		Assert.Equal("ID_TopupCardBannedMessage", Message());
		Assert.Equal("ID_BannedForCheatingTopupCard", Sent("/player/ban").Fields["banned_reason"]);
		Tap(UI_MessageBox.instance.btnEnter);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void J21_PaymentModeChargesTheBillOfAVerifiedNumber()
	{
		SignIn();
		Verified("ooredoo");
		Box_PaymentMode mode = Build<Box_PaymentMode>(typeof(Box_PhoneNumber), typeof(Box_WaitingSMS), typeof(Box_PaymentProviders), typeof(BusyIndicatorBox), typeof(SoundManager));
		Engine.RunFor(1f);
		// Nothing opens this box in code: the item is the shop's, the number the one the "others" provider list keeps.
		GlobalVariables.iapItem = new IAPItem(new JObject { ["iap_type"] = "gem", ["credits"] = 100 });
		GlobalVariables.curOoredooNum = "8401";
		Action<UI_Button> pick = button => {
			mode.Show(1000, 100, ShopItemType.Gems);
			Engine.RunFor(0.6f);
			Tap(button);
		};
		pick(mode.btnOoredooBill);
		Until(() => Box_WaitingSMS.instance.bActive && !mode.bActive);
		Request bill = Sent("/payment/phone_bill/start");
		Assert.Equal(new[] { "ooredoo", "8401", "1000", "100" }, new[] { "telecom", "sender_ph_no", "amount_to_pay", "gems_to_add" }.Select(f => bill.Fields[f]));

		// Numbers not verified yet are asked for, and nothing is charged.
		foreach (UI_Button button in new[] { mode.btnMPTBill, mode.btnBelverexBill })
		{
			pick(button);
			Until(() => Box_PhoneNumber.instance.bActive);
			Box_PhoneNumber.instance.Hide();
			Until(() => !Box_PhoneNumber.instance.bActive);
		}
		Assert.Single(Server.Requests.Where(r => r.Path == "/payment/phone_bill/start"));

		// Velbetix goes to the NorroVan store, whose DRM answers not purchased: nothing is granted.
		pick(mode.btnVelbetix);
		Until(() => !mode.bActive);
		Assert.Null(Sent("/v2/player/gems"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J22_BuyAPromotionPackageAndTheFirstPurchaseBonus()
	{
		SignIn(1000, 500);
		Configs();
		Scenes.Inspect = c => { if (c is PR_Config) ((PR_Config)c).locale = "en"; };
		Server.Store("/packages", new JArray(new JObject { ["_id"] = "p1", ["slug"] = "starter", ["title"] = "Starter", ["credits"] = 5000, ["gems"] = 200,
			["price_mm"] = 3000, ["price_en"] = 2.99, ["store_ids"] = new JObject { ["playstore_id"] = "play.starter" } }));
		PR_PackageManager packages = Build<PR_PackageManager>(boxes.Concat(new[] { typeof(Box_PromotionPackage), typeof(PR_PromotionManager),
			typeof(Box_FirstTimePromotion), typeof(Box_Shop), typeof(Box_BottomBar), typeof(Box_Promotions) }).ToArray());
		Parsed();
		Until(() => packages.cachedPackagesList.Count == 1);
		// The promotions panel lists the package.
		Until(() => Box_Promotions.instance.scroller.GetComponentsInChildren<PromotionItem>().Length == 1);
		Assert.Equal("2.99 USD", Box_Promotions.instance.scroller.GetComponentInChildren<PromotionItem>(false).txtPrice.text);
		// Its Buy, before any shop was opened, reaches the store; the test's own call pays.
		StandInStore.PayNextPurchase("play.starter");
		Tap(Box_Promotions.instance.scroller.GetComponentInChildren<PromotionItem>(false).btnBuyOffer);
		Until(() => Message() != null);
		Assert.Equal("ID_TransactionSuccessful", Message());
		CloseMessage();

		// The package shows at every third interstitial; the test's own call pays for it.
		StandInStore.PayNextPurchase("play.starter");
		for (int i = 0; i < 3; i++)
			packages.ShowPromotionPackage();
		Box_PromotionPackage box = Box_PromotionPackage.instance;
		Until(() => box.bActive);
		Assert.Equal("2.99 USD", box.txtPrice.text);
		Tap(box.btnBuy);
		Until(() => Message() != null && Sent("/v2/player/gems") != null);
		Assert.Equal("ID_TransactionSuccessful", Message());
		Assert.Equal("Starter", Sent("/attempted_sales").Fields["source_type"]);
		Assert.Equal("5000", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("200", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal(900, GlobalVariables.Player.gems);
		CloseMessage();

		// The first-purchase bonus doubles the gems of the gem store; that purchase is not paid.
		PR_Profile.PromotionShowCount = 3;
		PR_PromotionManager.instance.ShowPromotion();
		Box_FirstTimePromotion first = Box_FirstTimePromotion.instance;
		Until(() => first.bActive);
		Assert.Equal("ID_DoubleGemsPromotoion", first.txtDescription.Text);
		Tap(first.btnBuy);
		Box_Shop shop = Box_Shop.instance;
		Until(() => shop.bActive);
		Assert.Equal("200 Gems", Rows(shop).Single().txtTitle.Text);
		Tap(Rows(shop)[0].btnBuy);
		Until(() => Message() != null);
		Assert.Equal("PaymentDeclined", Message());
		Assert.Equal(2, Server.Requests.Count(r => r.Path == "/v2/player/gems"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J23_ExchangeCoinsAndGemsAtTheConfiguredRates()
	{
		SignIn(1000, 500);
		Configs();
		Box_ExchangeWithGems toGems = Build<Box_ExchangeWithGems>(boxes.Concat(new[] { typeof(Box_ExchangeWithCoins) }).ToArray());
		Parsed();
		toGems.Show();
		Assert.Equal("Exchange Rate 10 coins = 1 gems", toGems.txtExchangeRate.text);
		toGems.slider.Value = 3;
		Assert.Equal(new[] { "300", "30" }, new[] { toGems.txtCoins.text, toGems.txtGems.text });
		Tap(toGems.btnExchange);
		Until(() => Message() != null);
		Assert.Equal("We've successfully exchanged the coins to the gems!", Message());
		Assert.Equal(new[] { "300", "0.1" }, new[] { Sent("/player/exchange_credits_to_gems").Fields["amount"], Sent("/player/exchange_credits_to_gems").Fields["exchange_rate"] });
		Assert.Equal(500, GlobalVariables.Player.gems);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		CloseMessage();

		// Gems to coins at the other rate; a refusal of the server is shown.
		Box_ExchangeWithCoins toCoins = Box_ExchangeWithCoins.instance;
		toCoins.Show();
		Assert.Equal("Exchange Rate 10 gems = 200 coins", toCoins.txtExchangeRate.text);
		toCoins.slider.Value = 2;
		Assert.Equal(new[] { "200", "4000" }, new[] { toCoins.txtGems.text, toCoins.txtCoins.text });
		Server.SetReply("/player/exchange_gems_to_credits", (object)"Not enough gems", 403);
		Tap(toCoins.btnExchange);
		Until(() => Message() != null);
		Assert.Equal("Not enough gems", Message());
		Assert.Equal(new[] { "200", "20" }, new[] { Sent("/player/exchange_gems_to_credits").Fields["amount"], Sent("/player/exchange_gems_to_credits").Fields["exchange_rate"] });
		Assert.Equal(500, GlobalVariables.Player.gems);
	}

	static string Toast()
	{
		return ToastBox.instance.txtToast.Text;
	}

	[Fact]
	public void J24_SetTheBankPasswordDepositAndWithdraw()
	{
		SignIn(5000, 500);
		Build<MainMenuManager>(typeof(Menu_Bank), typeof(Box_BankSetPassword), typeof(Box_BankEnterPassword), typeof(Box_BankOpened), typeof(Box_DepositToBank),
			typeof(Box_WithdrawFromBank), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox), typeof(SoundManager));
		Engine.RunFor(1f);
		MainMenuManager.instance.CreateBox(MenuType.BankMenu);
		Menu_Bank bank = Scenes.Root<Menu_Bank>();
		Until(() => MainMenuManager.instance.activeObject == bank);
		Assert.Equal(new[] { "5K", "500", "0" }, new[] { bank.txtCoins.Text, bank.txtGems.Text, bank.txtAccountCoins.Text });

		// No password yet: one of at least six characters is set, sent encrypted.
		Tap(bank.btnEnterBank);
		Box_BankSetPassword set = Box_BankSetPassword.instance;
		Until(() => set.bActive);
		set.inputSetPassword.text = "12345";
		Tap(set.btnSetBankPassword);
		Assert.Equal("ID_SixDigitNeeded", Toast());
		Assert.Null(Sent("/player/bank/password"));
		set.inputSetPassword.text = "secret99";
		JObject player = Balances("/player/bank/password", 5000, 500);
		player["bank_password"] = NorroVan.NorroVanPlugin.EncryptText("YOUR_32_CHARACTER_ENCRYPTION_KEY", "secret99");
		Server.SetReply("/player/bank/password", player);
		Tap(set.btnSetBankPassword);
		Box_BankEnterPassword enter = Box_BankEnterPassword.instance;
		Until(() => enter.bActive);
		Assert.Equal((string)player["bank_password"], Sent("/player/bank/password").Fields["new_password"]);
		Assert.NotEqual("secret99", Sent("/player/bank/password").Fields["new_password"]);

		// The password is checked on the device.
		int sent = Server.Requests.Count;
		enter.inputEnterPassword.text = "secret98";
		Tap(enter.btnEnterBankPassword);
		Assert.Equal("ID_IncorrectPassword", Toast());
		enter.inputEnterPassword.text = "secret99";
		Tap(enter.btnEnterBankPassword);
		Box_BankOpened opened = Box_BankOpened.instance;
		Until(() => opened.bActive);
		Assert.Equal(sent, Server.Requests.Count);

		// Coins go to the bank in steps of 500 and gems in steps of 50; both come back in steps of 50.
		Box_DepositToBank deposit = Box_DepositToBank.instance;
		Box_WithdrawFromBank withdraw = Box_WithdrawFromBank.instance;
		var moves = new[] {
			(opened.btnDepositCoins, deposit.slider, deposit.btnExchange, 4, "/player/credits/store_in_bank", "2000", "ID_SuccessfullyDeposited"),
			(opened.btnDepositGems, deposit.slider, deposit.btnExchange, 2, "/player/gems/store_in_bank", "100", "ID_SuccessfullyDeposited"),
			(opened.btnWithdrawCoins, withdraw.slider, withdraw.btnExchange, 3, "/player/credits/withdrawl_from_bank", "150", "ID_SuccessfullyWithdrawled"),
			(opened.btnWithdrawGems, withdraw.slider, withdraw.btnExchange, 1, "/player/gems/withdrawl_from_bank", "50", "ID_SuccessfullyWithdrawled") };
		player["bank_credits"] = 1150;
		player["bank_gems"] = 100;
		player["credits"] = 3000;
		foreach (var (button, slider, exchange, steps, path, amount, message) in moves)
		{
			Server.SetReply(path, player);
			Tap(button);
			Until(() => slider.GetComponentInParent<HUDBox>().bActive);
			slider.Value = steps;
			Tap(exchange);
			Until(() => Message() != null);
			Assert.Equal(message, Message());
			Assert.Equal(amount, Sent(path).Fields["amount"]);
			CloseMessage();
		}
		Assert.Equal(new[] { "3K", "1.15K", "100" }, new[] { bank.txtCoins.Text, bank.txtAccountCoins.Text, bank.txtAccountGems.Text });

		// Exchanging without moving the slider sends the 0 on show, not one step or the last amount.
		foreach (var (button, slider, exchange, steps, path, amount, message) in moves.Where(m => m.Item5.Contains("credits")))
		{
			Server.SetReply(path, player);
			Tap(button);
			Until(() => slider.GetComponentInParent<HUDBox>().bActive);
			Tap(exchange);
			Until(() => Message() != null);
			Assert.Equal("0", Sent(path).Fields["amount"]);
			CloseMessage();
		}
		Assert.Empty(Engine.Exceptions);
	}

	static T[] Items<T>(Component parent) where T : Component
	{
		return parent.GetComponentsInChildren<T>();
	}

	[Fact]
	public void J25_PutAnItemUpForAuctionAndBidOnAnother()
	{
		PR_Player me = SignIn(5000, 500);
		JObject auction = new JObject { ["_id"] = "a1", ["title"] = "Golden Car", ["player_id"] = "p2", ["minimum_credits"] = 1000, ["player"] = new JObject { ["name"] = "Seller" } };
		Server.Store("/auctions", new JArray(auction));
		Server.Store("/player/auctions", new JArray(new JObject { ["_id"] = "a2", ["title"] = "My Badge", ["player_id"] = me.my_id, ["minimum_gems"] = 100 }));
		Server.Store("/player/sellable_items", new JArray(new JObject { ["_id"] = "b1", ["type"] = "badge", ["title"] = Title("Star"),
			["images"] = new JObject { ["icon_url_300"] = "http://cdn.example/star.png" } }));
		Build<MainMenuManager>(typeof(Menu_Auctions), typeof(Menu_AuctionDetails), typeof(Box_CreateNewAuction), typeof(Box_CreateNewBid), typeof(SpawnManager),
			typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox), typeof(SoundManager));
		Engine.RunFor(1f);
		MainMenuManager.instance.CreateBox(MenuType.AuctionsMenu);
		Menu_Auctions auctions = Scenes.Root<Menu_Auctions>();
		Until(() => Items<AuctionItem>(auctions.parentItems).Length == 1);
		Assert.Equal("Golden Car", Items<AuctionItem>(auctions.parentItems)[0].txtTitle.Text);
		Toggle(auctions.toggleMyAuctions);
		Until(() => Items<AuctionItem>(auctions.parentItems).Single().txtTitle.Text == "My Badge");

		// A badge of mine goes up for auction at a minimum in gems (steps of 100).
		Toggle(auctions.toggleCreateAuction);
		Until(() => Items<SellableItem>(auctions.parentItems).Length == 1);
		Tap(Items<SellableItem>(auctions.parentItems)[0].btnAuction);
		Box_CreateNewAuction create = Box_CreateNewAuction.instance;
		Until(() => create.bActive);
		Tap(create.btnPlus);
		Assert.Equal("200", create.txtAmount.Text);
		Tap(create.btnCreateAuction);
		Until(() => Message() != null);
		Assert.Equal("ID_NewAuctionCreated", Message());
		Request created = Sent("/auctions");
		Assert.Equal(new[] { "Star", "badge", "b1", "200", "0", "6" }, new[] { "title", "type", "sellable_item_id", "minimum_gems", "minimum_credits", "hours_to_add" }.Select(f => created.Fields[f]));
		Until(() => Server.Requests.Count(r => r.Path == "/player/sellable_items") == 2);
		CloseMessage();

		// Another player's auction: its details and bidders, then a bid 10% over the minimum plus one step.
		// (the stand-in lists the new auction beside it)
		Toggle(auctions.toggleAuctions);
		Until(() => Items<AuctionItem>(auctions.parentItems).Length == 2);
		Server.SetReply("/auction/info", new JObject { ["code"] = 200, ["auction"] = auction, ["auction_bids"] = new JArray(new JObject { ["_id"] = "bid1" }) }.ToString());
		Tap(Items<AuctionItem>(auctions.parentItems).First(a => a.txtTitle.Text == "Golden Car").btnAuction);
		Menu_AuctionDetails details = Scenes.Root<Menu_AuctionDetails>();
		Until(() => MainMenuManager.instance.activeObject == details && Items<BidderItem>(details.parentItems).Length == 1);
		Assert.Equal("a1", Sent("/auction/info").Query["auction_id"]);
		Assert.Equal("Golden Car", details.txtTitle.Text);
		Tap(details.btnBid);
		Box_CreateNewBid bid = Box_CreateNewBid.instance;
		Until(() => bid.bActive);
		Assert.Equal("1100", bid.txtAmount.Text);
		Tap(bid.btnPlus);
		Tap(bid.btnCreateNewBid);
		Until(() => Toast() == "ID_NewBidCreated" && Server.Requests.Count(r => r.Path == "/auction/info") == 2);
		Assert.Equal(new[] { "a1", "1200", "0" }, new[] { "auction_id", "credits", "gems" }.Select(f => Sent("/auction/bid").Fields[f]));
		Assert.Empty(Engine.Exceptions);
	}
}
