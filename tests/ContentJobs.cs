// Jobs J38-J46: news, other games and ads, notes and notifications, customer service, settings, the full
// version and unlock codes, and the demo scenes (UnicodeConverter, NorroVan_Demo, QRCodeDemo2).
using System;
using System.Linq;
using AldaRex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test below builds only the boxes and managers its flow touches, drives them through taps
/// and toggles, and ends by checking that Engine.Exceptions is empty, so any exception logged
/// during the run fails the test even when every other assertion held.
/// </summary>
public class ContentJobs : GameTest
{

	/// <summary>
	/// Adds an "_id" in the {"$oid": id} shape the server uses to the given fields object and
	/// returns that same object, so a record can be built and nested in one expression; any "_id"
	/// already present is overwritten.
	/// </summary>
	static JObject Record(string id, JObject fields)
	{
		fields["_id"] = new JObject { ["$oid"] = id };
		return fields;
	}

	// A localised text as the server sends it (one entry per language code the game reads).
	static JObject Text(string text)
	{
		// All four language codes carry the same text, so the assertions hold whichever language
		// the game picks when it reads a localised field.
		return new JObject { ["en"] = text, ["mm"] = text, ["my"] = text, ["zawgyi"] = text };
	}

	/// <summary>
	/// News tab: the unfiltered list, one list per news_type, subscribing to a category, the
	/// details box and its original link, and the subscription showing again when the category list
	/// is reopened.
	/// </summary>
	[Fact]
	public void J38_ReadNews()
	{
		SignIn();
		// n1 fills every field the rows and the details box read; n2 has only a title, an empty
		// category list and a type, so the list must also render a record with no description,
		// author or date.
		Server.Store("/news", new JArray(Record("n1", new JObject {
			["title"] = "Rain in Yangon", ["description"] = "Heavy rain all day.", ["original_link"] = "https://news.example/rain",
			["author"] = new JObject { ["title"] = new JObject { ["mm"] = "Ko Aung" } },
			["category_news"] = new JArray(new JObject { ["mm"] = "Weather" }), ["posted_at"] = "2020-01-02T00:00:00.000Z", ["news_type"] = "international" }),
			Record("n2", new JObject { ["title"] = "Pagoda festival", ["category_news"] = new JArray(), ["news_type"] = "local" })));
		// The single category feeds the customise list, which is expected to hold exactly one row.
		Server.Store("/news/categories", new JArray(Record("c1", new JObject { ["title"] = new JObject { ["mm"] = "Sport" } })));
		Tab_News news = Build<Tab_News>(typeof(Box_AllNews), typeof(Box_LocalNews), typeof(Box_InternationalNews), typeof(Box_CustomiseNews),
			typeof(Box_NewsDetails), typeof(Box_Dashboard), typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(SoundManager));
		// Gives the built objects a second of frames to finish starting up before the tab is
		// shown.
		Engine.RunFor(1f);

		news.Show();
		Box_AllNews all = Scenes.Root<Box_AllNews>();
		// Reads the NewsItem titles under a box's scroller and sorts them, so the comparisons do
		// not depend on the order in which rows were spawned; any box passed in is a DashboardBox
		// with a scroller.
		Func<DashboardBox, string[]> titles = list => list.scroller.GetComponentsInChildren<NewsItem>().Select(n => n.txtName.text).OrderBy(t => t).ToArray();
		// The news download is asynchronous, so the test waits until both stored records have
		// become rows.
		Until(() => titles(all).Length == 2);
		NewsItem rain = all.scroller.GetComponentsInChildren<NewsItem>().Single(n => n.txtName.text == "Rain in Yangon");
		Assert.Equal("Weather", rain.txtCategory.text);
		// Sent returns the latest request to a path; the All view's request carries no news_type,
		// while the typed views add one (checked for "local" below).
		Assert.False(Sent("/news").Query.ContainsKey("news_type"));

		// Each type lists its own news.
		Toggle(news.toggleLocal);
		// Only n2 has news_type "local", so the local box settles at one row.
		Until(() => titles(Scenes.Root<Box_LocalNews>()).Length == 1);
		Assert.Equal("local", Sent("/news").Query["news_type"]);
		Assert.Equal(new[] { "Pagoda festival" }, titles(Scenes.Root<Box_LocalNews>()));
		Toggle(news.toggleInternational);
		Until(() => titles(Scenes.Root<Box_InternationalNews>()).Length == 1);
		Assert.Equal(new[] { "Rain in Yangon" }, titles(Scenes.Root<Box_InternationalNews>()));
		Toggle(news.toggleCustomise);
		// The customise box lists categories from /news/categories rather than news items.
		Until(() => Scenes.Root<Box_CustomiseNews>().GetComponentsInChildren<NewsCategoryItem>().Length == 1);
		// GetComponentInChildren(false) skips inactive objects, so only a spawned, visible row is
		// read here and in the lookups that follow.
		Assert.Equal("Sport", Scenes.Root<Box_CustomiseNews>().GetComponentInChildren<NewsCategoryItem>(false).txtName.text);
		NewsCategoryItem category = Scenes.Root<Box_CustomiseNews>().GetComponentInChildren<NewsCategoryItem>(false);
		// Tapping the check button subscribes to the category.
		Tap(category.btnCheck);
		// The row's icons change at once on the tap, before the subscription has reached the
		// server: add hidden, remove and checked shown.
		Assert.Equal(new[] { false, true, true }, new[] { category.iconAdd.activeSelf, category.iconRemove.activeSelf, category.objChecked.activeSelf });
		// The subscription is saved asynchronously, so the test waits for the key/value upload to
		// appear.
		Until(() => Sent("/user/key_value_data") != null);
		// The saved list is stored under the subscribed_news_channels key of the player's
		// key/value data.
		Assert.Equal("subscribed_news_channels", Sent("/user/key_value_data").Fields["key_value_data_field"]);

		Toggle(news.toggleAll);
		// Returning to All reloads the list, so both rows are awaited again before one is tapped.
		Until(() => titles(all).Length == 2);
		// The row is found by title rather than by position, because row order is not fixed.
		Tap(all.scroller.GetComponentsInChildren<NewsItem>().Single(n => n.txtName.text == "Rain in Yangon").btnMore);
		Box_NewsDetails details = Box_NewsDetails.instance;
		// bActive is the box's own shown flag; the details box opens over a transition, so the
		// test waits for it.
		Until(() => details.bActive);
		Assert.Equal("Rain in Yangon", details.txtTitle.text);
		Assert.Equal("Heavy rain all day.", details.txtDescription.text);
		// The author line is "posted by :" followed directly by the author's mm title, with no
		// space after the colon.
		Assert.Equal("posted by :Ko Aung", details.txtAuthor.text);
		Tap(details.btnReadOnOriginalSite);
		// OpenedURLs records each link the game asked the engine to open; the last one must be the
		// record's original_link.
		Assert.Equal("https://news.example/rain", Engine.OpenedURLs.Last());
		// The subscribed category shows checked when listed again.
		Toggle(news.toggleCustomise);
		// The category list is rebuilt when it is reopened, and the subscribed category comes back
		// showing its remove icon.
		Until(() => Scenes.Root<Box_CustomiseNews>().GetComponentInChildren<NewsCategoryItem>(false).iconRemove.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Games tab: my games from the cached played list, all games, promoted games from the ads
	/// feed, then a cached campaign interstitial whose view is reported and whose failed click
	/// report is queued on disk.
	/// </summary>
	[Fact]
	public void J39_DiscoverOtherGamesAndAds()
	{
		JObject game = Record("g1", new JObject { ["title"] = Text("Dice King"), ["desc_short"] = Text("Roll it"),
			["store_links"] = new JObject { ["playstore"] = "https://play.example/dice" } });
		JObject ad = Record("a1", new JObject { ["title"] = Text("Fish Hunt"), ["desc_short"] = Text("Catch them all"),
			["store_links"] = new JObject { ["playstore"] = "https://play.example/fish" } });
		// Queued ad reports are written to ads-caches.data. The file is deleted first so that the
		// check at the end sees only this run's entries; File.Delete does nothing when the file
		// does not exist.
		string queue = System.IO.Path.Combine(Application.persistentDataPath, "ads-caches.data");
		System.IO.File.Delete(queue);
		// The played-games cache holds the game record as a JSON array string, which is what fills
		// My Games.
		PR_Profile.GamesPlayed = new JArray(game).ToString();
		Server.Store("/games", new JArray(game));
		Server.Store("/advertisements", new JArray(ad));
		// The same ad record backs both the ads list and the campaign list that the interstitials
		// are drawn from.
		Server.Store("/advertisements/campaign", new JArray(ad));
		// The click report is answered with status 500, so it cannot be delivered and is expected
		// to be written to the queue file instead.
		Server.SetReply("/advertisement/interstitial_click_count", "{}", 500);
		Tab_Games games = Build<Tab_Games>(typeof(Box_MyGames), typeof(Box_AllGames), typeof(Box_PromotedGames), typeof(PR_AdsManager),
			typeof(Box_InterstitialAds), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SpawnManager), typeof(SoundManager));
		Engine.RunFor(1f);

		games.Show();
		Until(() => Scenes.Root<Box_MyGames>().GetComponentsInChildren<GameItem>().Length == 1);
		GameItem myGame = Scenes.Root<Box_MyGames>().GetComponentInChildren<GameItem>(false);
		Assert.Equal("Dice King", myGame.txtTitle.Text);
		// One frame lets the new GameItem run its start before it takes a tap, the same ordering
		// that is described for the carrier row in J43.
		Engine.Step();
		Tap(myGame.GetComponent<UI_Button>());
		Assert.Equal("https://play.example/diceM", Engine.OpenedURLs.Last());
		Toggle(games.toggleAllGames);
		Until(() => Scenes.Root<Box_AllGames>().scroller.GetComponentsInChildren<AllGameItem>().Length == 1);
		AllGameItem gameItem = Scenes.Root<Box_AllGames>().scroller.GetComponentInChildren<AllGameItem>(false);
		Assert.Equal("Dice King", gameItem.txtTitle.Text);
		Tap(gameItem.btnDownload);
		Assert.Equal("https://play.example/diceM", Engine.OpenedURLs.Last());
		Toggle(games.togglePromotedGames);
		Until(() => Scenes.Root<Box_PromotedGames>().scroller.GetComponentsInChildren<PromotedGameItem>().Length == 1);
		// A promoted row shows the ad's desc_short text.
		Assert.Equal("Catch them all", Scenes.Root<Box_PromotedGames>().scroller.GetComponentInChildren<PromotedGameItem>(false).txtDescription.Text);

		// The cached campaign ads: every third interstitial is a local ad, counted on view and on download.
		GlobalVariables.curAds = 2;
		// Because curAds is 2, this call falls on the turn that shows a cached local ad rather
		// than a network one.
		PR_AdsManager.instance.ShowInterstitialAds();
		Box_InterstitialAds ads = Box_InterstitialAds.instance;
		// The view is reported as soon as the box opens; both the box and that request are awaited
		// together.
		Until(() => ads.bActive && Sent("/advertisement/interstitial_view_count") != null);
		Assert.Equal("Fish Hunt", ads.txtTitle.Text);
		// The view report carries the ad's record id, a1.
		Assert.Equal("a1", Sent("/advertisement/interstitial_view_count").Fields["advertisement_id"]);
		Tap(ads.btnDownload);
		Assert.Equal("https://play.example/fishM", Engine.OpenedURLs.Last());
		// After the failed click report, the test waits until the queue file exists and names the
		// click-count endpoint.
		Until(() => System.IO.File.Exists(queue) && System.IO.File.ReadAllText(queue).Contains("interstitial_click_count"));
		// Entries in the file end with a comma. Trimming whitespace and then that trailing comma
		// leaves a single JSON object to parse, for example "{...},\n" becomes "{...}"; this parse
		// assumes the file holds exactly one entry.
		Assert.Equal("a1", (string)JObject.Parse(System.IO.File.ReadAllText(queue).Trim().TrimEnd(','))["advertisement_id"]);
		// Queuing an unsent report marks the profile as needing a sync.
		Assert.True(PlayerProfile.NeedSync);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// The More-profile menu: the notification badge, notes, received and sent transfers with
	/// clear-all, opening a sender's profile, and the last game events.
	/// </summary>
	[Fact]
	public void J40_ReadNotesNotificationsTransfersAndGameEvents()
	{
		SignIn();
		// The badge count comes from the "counts" field of this reply.
		Server.SetReply("/player/notifications/count", "{\"code\":200,\"counts\":3}");
		Server.Store("/notes", new JArray(Record("o1", new JObject { ["title"] = Text("Server update tonight") })));
		// The notification's player_from is itself a record, and its id p9 is what the profile
		// lookup must send later.
		Server.Store("/player/notifications", new JArray(Record("t1", new JObject { ["type"] = "gift_credits_received", ["credits"] = 500,
			["player_from"] = Record("p9", new JObject { ["name"] = "Mya" }) })));
		Server.Store("/player/game_events", new JArray(Record("e1", new JObject { ["amount_won"] = 150,
			["player"] = new JObject { ["name"] = "Tester" }, ["dealer"] = new JObject { ["name"] = "Dealer" } })));
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_Notes), typeof(Box_MyTransfers), typeof(Box_NotificationsCount), typeof(Box_GameEvents),
			typeof(Box_OtherPlayerProfile), typeof(IconManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox), typeof(SpawnManager), typeof(SoundManager), typeof(Localisation));
		Engine.RunFor(1f);
		more.Show();
		// Half a second lets the count request return before the badge is checked.
		Engine.RunFor(0.5f);
		Assert.True(more.objNotification.activeSelf);
		Assert.Equal("3", more.txtNotificationCount.Text);

		Tap(more.btnNotes);
		Until(() => Box_Notes.instance.GetComponentsInChildren<NoteItem>().Length == 1);
		Assert.Equal("Server update tonight", Box_Notes.instance.GetComponentInChildren<NoteItem>(false).txtTitle.Text);

		// The menu is shown again before each of its other buttons is used.
		more.Show();
		Tap(more.btnMyTransfers);
		Box_MyTransfers transfers = Box_MyTransfers.instance;
		Until(() => transfers.GetComponentsInChildren<MyTransferItem>().Length == 1);
		// The received tab asks for all four received types in one comma-separated "types"
		// parameter.
		Assert.Equal("gift_credits_received,gift_gems_received,private_message,keys_received", Sent("/player/notifications").Query["types"]);
		// The type gift_credits_received is shown as the ID_NotificationCreditsReceived text key.
		Assert.Equal("ID_NotificationCreditsReceived", transfers.GetComponentInChildren<MyTransferItem>(false).txtTitle.Text);
		Tap(transfers.GetComponentInChildren<MyTransferItem>(false).btnMyItem);
		Until(() => Box_OtherPlayerProfile.instance.bActive);
		// Tapping the row requests the sender's profile by the player_from id.
		Assert.Equal("p9", Sent("/player/info").Query["player_id"]);
		Toggle(transfers.toggleSent);
		// The sent tab narrows the request to the two sent gift types.
		Until(() => Sent("/player/notifications").Query["types"] == "gift_credits_sent,gift_gems_sent");
		// Clear asks for confirmation first; Enter on the message box confirms it.
		Tap(transfers.btnClearNotifications);
		Tap(UI_MessageBox.instance.btnEnter);
		// Confirming calls mark_all_as_read and empties the list.
		Until(() => Sent("/player/notification/mark_all_as_read") != null && transfers.GetComponentsInChildren<MyTransferItem>().Length == 0);

		more.Show();
		Tap(more.btnLastEvents);
		// The event rows live under the adapter's content transform, not directly under the box,
		// so the rows are searched for from there.
		RectTransform events = Box_GameEvents.instance.adapterGameEvents.content;
		Until(() => events.GetComponentsInChildren<GameEventItem>().Length == 1);
		// The event's amount_won is shown as the player's credits.
		Assert.Equal("150", events.GetComponentInChildren<GameEventItem>(false).txtPlayerCredits.Text);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Customer service: the numbers come from the "settings" download made after sign-in, and the
	/// box's buttons open a page, a chat and the phone numbers, while button 0 opens the rules.
	/// </summary>
	[Fact]
	public void J41_GetHelpFromCustomerService()
	{
		SignIn();
		Server.Store("/configurations", new JObject { ["data"] = new JObject() });
		// Five entries: a page id, a chat id and three phone numbers, in the order the buttons use
		// them.
		Server.Store("/settings", new JObject { ["data"] = new JObject { ["customer_service_numbers"] =
			new JArray("aldarex.page", "aldarex.chat", "09420000001", "09420000002", "09420000003") } });
		Box_CustomerService service = Build<Box_CustomerService>(typeof(MyConfigurationsManager), typeof(Box_ShowRules),
			typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager));
		// The configurations the game downloads once signed in hold the numbers.
		Until(() => PR_Profile.ConfigLastUpdateTime != string.Empty && MyConfigurationsManager.instance.GetCustomerServiceNumbers().Count == 5);
		// The settings are fetched with the slug global-settings-tellevex.
		Assert.Equal("global-settings-tellevex", Sent("/settings").Query["slug"]);
		Engine.RunFor(1f);

		service.Show();
		Engine.RunFor(0.5f);
		// Button i (for i from 1) shows entry i-1. Skip(3) therefore gives buttons 3 to 5, which
		// hold entries 2 to 4, the three phone numbers; the box has six buttons in all.
		Assert.Equal(new[] { "09420000001", "09420000002", "09420000003" }, service.btnCustomerServices.Skip(3).Select(b => b.txtTitle.Text));
		// With all five entries present, none of the six buttons is hidden.
		Assert.All(service.btnCustomerServices, b => Assert.True(b.gameObject.activeSelf));
		Tap(service.btnCustomerServices[1]);
		Assert.Equal("fb://page/aldarex.page", Engine.OpenedURLs.Last());
		Tap(service.btnCustomerServices[2]);
		Assert.Equal("fb://messaging/aldarex.chat", Engine.OpenedURLs.Last());
		// The phone button has no assertion of its own; it only has to run without an exception.
		Tap(service.btnCustomerServices[5]);
		Tap(service.btnCustomerServices[0]);
		// Button 0 swaps the service box for the rules box.
		Until(() => Box_ShowRules.instance.bActive && !service.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Settings: language, server switch and its events, volumes, clearing caches, re-downloading
	/// configuration, accepting the terms and choosing a nickname on first run.
	/// </summary>
	[Fact]
	public void J42_ChangeSettingsAndFirstRunPreferences()
	{
		SignIn();
		Server.Store("/configurations", new JObject { ["data"] = new JObject() });
		Server.Store("/settings", new JObject { ["data"] = new JObject() });
		SettingsBox settings = Build<SettingsBox>(typeof(Box_TermsAndConditions), typeof(Box_Nickname), typeof(MyConfigurationsManager),
			typeof(Localisation), typeof(SoundManager), typeof(UI_MessageBox), typeof(ToastBox), typeof(BusyIndicatorBox));
		// A non-empty ConfigLastUpdateTime marks that the configuration download has finished.
		Until(() => PR_Profile.ConfigLastUpdateTime != string.Empty);
		Engine.RunFor(1f);
		settings.Show();
		Engine.RunFor(0.5f);

		Toggle(settings.btnThailand);
		// The language toggle sets both the live localisation language and the stored name
		// "Thailand".
		Assert.Equal(ELanguage.Thailand, Localisation.instance.Language);
		Assert.Equal("Thailand", PlayerProfile.Language);
		System.Collections.Generic.List<ServerType> changes = new System.Collections.Generic.List<ServerType>();
		// The server-changed events are recorded in order so that the sequence of both switches
		// can be checked.
		PR_Events.onServerChanged += changes.Add;
		Toggle(settings.btnGlobalServer);
		Assert.Equal("global", PR_Profile.Locale);
		Toggle(settings.btnLocalServer);
		// Each toggle raises exactly one event, in order: Global and then Local.
		Assert.Equal(new[] { ServerType.Global, ServerType.Local }, changes);
		// Switching to the local server sets the locale to "mm" and the stored server to
		// "Myanmar".
		Assert.Equal("mm", PR_Profile.Locale);
		Assert.Equal("Myanmar", PlayerProfile.Server);
		settings.sliderSFX.Value = 0.25f;
		settings.sliderMusic.Value = 0.5f;
		// The sliders save their values under VolumeSFX and VolumeMusic.
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("VolumeSFX"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("VolumeMusic"));
		// The music slider's value is also applied straight to the SoundManager's AudioSource.
		Assert.Equal(0.5f, SoundManager.instance.GetComponent<AudioSource>().volume);

		string cached = System.IO.Path.Combine(Application.persistentDataPath, "cached-image.png");
		// A file in persistentDataPath stands in for a cached image, so that its removal can be
		// checked.
		System.IO.File.WriteAllText(cached, "image");
		// Clearing caches asks for confirmation first, and Enter confirms it.
		Tap(settings.btnClearCaches);
		Tap(UI_MessageBox.instance.btnEnter);
		Assert.False(System.IO.File.Exists(cached));
		Assert.Equal("ID_CachesCleared", ToastBox.instance.txtToast.Text);
		// Earlier downloads have already hit /configurations, so the count is taken before the
		// tap.
		int downloads = Server.Requests.Count(r => r.Path == "/configurations");
		Tap(settings.btnUpdateConfig);
		// One tap of Update Config results in two more /configurations requests.
		Until(() => Server.Requests.Count(r => r.Path == "/configurations") == downloads + 2);

		Box_TermsAndConditions terms = Box_TermsAndConditions.instance;
		terms.Show();
		Engine.RunFor(0.5f);
		Tap(terms.btnAccept);
		// Accepting sets the terms-shown flag at once, and the box then closes.
		Assert.True(PR_Profile.IsTermsAndConditionsShowed);
		Until(() => !terms.bActive);
		Box_Nickname nickname = Box_Nickname.instance;
		nickname.Show();
		Engine.RunFor(0.5f);
		// The nickname box has its own language toggle, which also writes the stored language.
		Toggle(nickname.btnMyanmar);
		Assert.Equal("Myanmar", PlayerProfile.Language);
		nickname.inputFieldNickname.text = "Lucky";
		Tap(nickname.btnEnter);
		// Entering a nickname closes the box.
		Until(() => !nickname.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Full version: buying it with coins, then activating by code through payment providers that
	/// leave it unpaid, buying codes from the telecom carriers, and sending an owned code by text.
	/// </summary>
	[Fact]
	public void J43_UpgradeToTheFullVersionAndBuyAndSendUnlockCodes()
	{
		// The player starts with 2000 coins, which covers the 1500-coin upgrade.
		SignIn(2000);
		Server.Store("/configurations", new JObject { ["data"] = new JObject() });
		Server.Store("/settings", new JObject { ["data"] = new JObject() });
		Box_TrialEnded trial = Build<Box_TrialEnded>(typeof(Box_FullVersion), typeof(Box_ActivateCode), typeof(Box_PaymentProviders),
			typeof(Box_BuyCodes), typeof(UnlockCodeItem), typeof(Box_SendCode), typeof(Box_PhoneNumber),
			typeof(MyConfigurationsManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox), typeof(SpawnManager), typeof(SoundManager));
		Until(() => PR_Profile.ConfigLastUpdateTime != string.Empty);
		Engine.RunFor(1f);

		trial.Show();
		Engine.RunFor(0.5f);
		Tap(trial.btnEnter);
		Box_FullVersion full = Box_FullVersion.instance;
		Until(() => full.bActive);
		Tap(full.btnBuy);
		Until(() => PlayerProfile.UnlockCodeActivated);
		// The upgrade is one credits request of -1500 tagged fullversion_upgrade.
		Assert.Equal("-1500", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal("fullversion_upgrade", Sent("/v2/player/credits").Fields["iap_id"]);
		// The balance left is 2000 - 1500 = 500.
		Assert.Equal(500, PR_Player.Player.credits);
		Until(() => UI_MessageBox.instance.bActive);
		Assert.Equal("ID_UpgradedMessage", UI_MessageBox.instance.txtDescription.Text);
		Tap(UI_MessageBox.instance.btnEnter);

		// Activating with a code goes to the payment providers (MyPlay's methods for the price given), which leave
		// it unpaid.
		PlayerProfile.UnlockCodeActivated = false;
		// The player is signed in again with 2000 coins after the activation flag was cleared, so
		// that the code path starts unactivated.
		SignIn(2000, 0, "Payer");
		// The payment host is pointed at the test server so that payments.php is answered locally.
		PR_Config.myplayHost = Server.Url + "/";
		// The reply offers a single sms method.
		Server.SetReply("/payments.php", "{\"methods\":[{\"type\":\"sms\"}]}");
		Box_ActivateCode activate = Box_ActivateCode.instance;
		activate.Show();
		Engine.RunFor(0.5f);
		Tap(activate.btnActivate);
		Until(() => Box_PaymentProviders.instance.bActive);
		// Activating checks the connection before the provider list opens.
		Assert.NotNull(Sent("/check_connection"));
		// The provider row fills in later than the box opens, so its title key is awaited.
		Until(() => Box_PaymentProviders.instance.parentItems.GetComponentInChildren<ProviderItem>(false)?.txtTitle.Text == "ID_MyPlay_MPTBill_Title");
		Engine.RunFor(2f);
		Assert.False(PlayerProfile.UnlockCodeActivated);
		// Two seconds on, the code path has still not activated anything, and the only credits
		// request is the earlier coin upgrade.
		Assert.Equal(1, Server.Requests.Count(r => r.Path == "/v2/player/credits"));

		// Buying codes lists the carriers of the "telecom-payments" settings; the payment stays unpaid.
		Server.Store("/settings", new JObject { ["data"] = new JArray(new JObject { ["type"] = "mpt", ["title"] = Text("MPT bill") }) });
		Box_BuyCodes buy = Box_BuyCodes.instance;
		buy.Show();
		// The carriers come from the telecom-payments settings entry; the single entry becomes one
		// row titled from its text.
		Until(() => buy.parentItems.GetComponentsInChildren<ProviderItem>().Length == 1);
		Assert.Equal("telecom-payments", Sent("/settings").Query["slug"]);
		// Opening the buy box sets the flag that marks this flow as buying a game code.
		Assert.True(PR_Config.bBuyingGameCode);
		Assert.Equal("MPT bill", buy.parentItems.GetComponentInChildren<ProviderItem>(false).txtTitle.Text);
		// Listing carriers does not buy anything.
		Assert.Null(Sent("/unlock_code/buy"));
		// Tapped once its row has started (the frame after it was made, as in Unity), the carrier asks for the
		// player's MPT number first.
		Engine.Step();
		// The carrier row asks for a phone number before any purchase is made.
		Tap(buy.parentItems.GetComponentInChildren<ProviderItem>(false).btnItem);
		Until(() => Box_PhoneNumber.instance.bActive);

		// A bought code is texted to a phone number.
		PR_Profile.UnlockCodes = "[{\"unlock_code\":\"CV-1234\",\"price_mmk\":1500}]";
		UnlockCodeItem code = Scenes.Root<UnlockCodeItem>();
		// PR_User.UnlockCodes is read from the JSON string just stored in PR_Profile.UnlockCodes;
		// its first entry is the CV-1234 code.
		code.Initialise((PR_UnlockCode)PR_User.UnlockCodes[0]);
		Assert.Equal("CV-1234", code.txtCode.Text);
		Tap(code.btnSendGift);
		Box_SendCode send = Box_SendCode.instance;
		Until(() => send.bActive);
		// The phone number is typed into the send box before Send is tapped.
		send.inputPhoneNum.text = "09420000009";
		Tap(send.btnSend);
		// Sending closes the box.
		Until(() => !send.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// With 1000 coins, which is below the 1500 upgrade, both the coin upgrade and code activation
	/// end in a not-enough message whose OK opens the shop, and no request is sent.
	/// </summary>
	[Fact]
	public void J43_TooFewCoinsForTheFullVersionOfferTheShop()
	{
		SignIn(1000);
		Box_FullVersion full = Build<Box_FullVersion>(typeof(Box_ActivateCode), typeof(Box_Shop), typeof(Box_BottomBar), typeof(MyConfigurationsManager),
			typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(ToastBox), typeof(SpawnManager), typeof(SoundManager));
		Engine.RunFor(1f);
		full.Show();
		Engine.RunFor(0.5f);
		Tap(full.btnBuy);
		Until(() => UI_MessageBox.instance.bActive);
		Assert.Equal("ID_NotEnoughPoints", UI_MessageBox.instance.txtDescription.Text);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_Shop.instance.bActive);

		// The shop is hidden and allowed to finish closing before the activate box opens, so that
		// the second wait on the shop sees it open afresh.
		Box_Shop.instance.Hide();
		Engine.RunFor(1f);
		Box_ActivateCode.instance.Show();
		Engine.RunFor(0.5f);
		Tap(Box_ActivateCode.instance.btnActivate);
		Until(() => UI_MessageBox.instance.bActive);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_Shop.instance.bActive);
		Assert.Null(Sent("/v2/player/credits"));
		// The coin shortage stops activation before the connection check.
		Assert.Null(Sent("/check_connection"));
		Assert.False(PlayerProfile.UnlockCodeActivated);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Main menu to the UnicodeConverter scene: the sample text, a conversion, and Escape back to
	/// Main.
	/// </summary>
	[Fact]
	public void J44_ConvertMyanmarTextInTheUnicodeConverterScene()
	{
		Engine.LoadScene("Main");
		Engine.Step();
		Tap(UnityEngine.Object.FindObjectOfType<Velbetix_MainMenu>().btnUnicodeConverter);
		// loadedLevelName tells which scene the button loaded.
		Assert.Equal("UnicodeConverter", Application.loadedLevelName);
		UnicodeConverter converter = UnityEngine.Object.FindObjectOfType<UnicodeConverter>();
		Engine.Step();
		// After one frame, the input field holds its sample text.
		Assert.StartsWith("နီပေါ", converter.inputUnicode.text);

		Tap(converter.btnConvert);
		// The converter plugin is on the device; off it NorroVanPlugin.ProcessText answers "1.0".
		Assert.Equal("1.0", converter.inputUnicode.text);
		// Escape is held across two frames and brings the converter back to Main.
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Step(2);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// The NorroVan_Demo scene from the main menu: initialising, then encrypting to PlayerPrefs and
	/// decrypting back.
	/// </summary>
	[Fact]
	public void J45_TryTheNorroVanDemoScene()
	{
		Engine.LoadScene("Main");
		Engine.Step();
		Tap(UnityEngine.Object.FindObjectOfType<Velbetix_MainMenu>().btnNorroVanMain);
		Assert.Equal("NorroVan_Demo", Application.loadedLevelName);
		TestNorroVan demo = TestNorroVan.instance;
		Engine.Step();

		// There is no Velbetix store on this machine: the DRM does not initialise and the store stays closed.
		Tap(demo.btnInitialise);
		// The status line reports the failed initialisation.
		Assert.Equal("Initialisation status : False", demo.txtInitialiseStatus.text);
		// The store buttons stay disabled because the initialisation failed.
		Assert.False(demo.btnCheckStore.GetComponent<Button>().interactable);
		Assert.False(demo.btnLaunchStore.GetComponent<Button>().interactable);

		demo.txtEncryption.text = "Velbetix secret";
		Tap(demo.btnEncrypt);
		// The cipher text is saved in PlayerPrefs under TestEncryptionText.
		string cipher = PlayerPrefs.GetString("TestEncryptionText");
		Assert.NotEqual("Velbetix secret", cipher);
		Assert.Equal("Encrypted Text : " + cipher, demo.txtEncryptionText.text);
		// The input is cleared before decrypting, so the text shown can only come from the saved
		// cipher.
		demo.txtEncryption.text = string.Empty;
		Tap(demo.btnDecrypt);
		Assert.Equal("Decrypted Text : Velbetix secret", demo.txtEncryptionText.text);
		// Decrypting shows the demo's message box.
		Assert.True(demo.messageBox.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// A purchase in the demo scene whose DRM replies are fed in by hand: both fail, the busy
	/// overlay closes and no activation is broadcast.
	/// </summary>
	[Fact]
	public void J45_TheDrmAnswersNotPurchasedSoNothingIsActivated()
	{
		bool activated = false;
		// The listener sets the flag if any OnGameActivated message is broadcast; the cast gives
		// the lambda the Action<bool> type the listener takes.
		Messenger<bool>.AddListener("OnGameActivated", (Action<bool>)(v => activated = true));
		Engine.LoadScene("NorroVan_Demo");
		Engine.RunFor(1f);
		IAPItemVelbetix item = UnityEngine.Object.FindObjectOfType<IAPItemVelbetix>();

		Tap(item.btnBuy);
		// Buy shows the busy overlay until the plugin answers.
		Assert.True(BusyIndicatorBox.instance.objBackground.activeSelf);
		// The plugin's answers come back to NorroVanManager by name: not bought, then the purchase failed.
		NorroVan.NorroVanManager manager = Scenes.Root<NorroVan.NorroVanManager>();
		// Each reply is "status,payload"; the purchase check echoes the item id.
		manager.SendMessage("OnCheckIapPurchased", "FAILED," + item.iapItemID);
		manager.SendMessage("OnPurchased", "FAILED,0");
		// The failed purchase hides the overlay again.
		Assert.False(BusyIndicatorBox.instance.objBackground.activeSelf);
		Tap(item.btnDetails);
		Assert.Equal("YOUR_IAP_ITEM_ID_01 : 1.0", TestNorroVan.instance.txtEncryptionText.text);
		Assert.False(activated);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// QRCodeDemo2 with two injected images: decoding a real code, selecting a blank image, and
	/// decoding that blank.
	/// </summary>
	[Fact]
	public void J46_DecodeQrCodeTestImages()
	{
		// A 256x256 texture is encoded from the URL that the decode is expected to return.
		Texture2D code = Antares.QRCode.QRCodeProcessor.Encode("https://aldarex.example/welcome", 256, 256);
		// The texture names are the labels of the GUI buttons that select each image; "blank" is
		// clicked below.
		code.name = "welcome";
		Texture2D blank = new Texture2D(256, 256) { name = "blank" };
		// Scenes.Inspect sees each component as it is built, so the demo gets these two images
		// before it runs.
		Scenes.Inspect = c =>
		{
			if (c is QRCodeDemo2)
			{
				((QRCodeDemo2)c).testImages = new[] { code, blank };
			}
		};
		Build<QRCodeDemo2>();
		Engine.Step();

		Engine.ClickGUI("Decode Flip Vertical");
		Engine.Step();
		// The first image decodes, with the flip, to the two labels "Decoded text:" and the URL.
		Assert.Equal(new[] { "Decoded text:", "https://aldarex.example/welcome" }, Engine.GUILabels);
		Engine.ClickGUI("blank");
		Engine.Step();
		// Selecting another image clears the result label.
		Assert.Equal(string.Empty, Engine.GUILabels.Last());
		Engine.ClickGUI("Decode");
		Engine.Step();
		// Decoding the blank image shows the read-error text instead of throwing.
		Assert.Equal("Error while reading QRCode Image!", Engine.GUILabels.Last());
		Assert.Empty(Engine.Exceptions);
	}
}
