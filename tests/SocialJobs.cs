// Jobs J6-J12 (profile and social) through the game's own screens.
using System.Linq;
using AldaRex;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game's profile and social screens through taps and a scripted server, checking both
/// what each screen shows and which requests it sends. Each case signs in with a given balance of
/// coins and gems, primes server replies or stored collections, builds the screen under test
/// together with the boxes it opens, and runs the engine for a second so they start. It then taps
/// through a flow and waits with Until for a text, a flag or a request. Sent gives the request made
/// to a path, or null before there is one, so its method, query and form fields can be checked.
/// Every case ends by requiring that the engine logged no exceptions.
/// </summary>
public class SocialJobs : GameTest
{
	// A record as the server keeps it: _id {"$oid": id} plus the given fields.
	static JObject Record(string id, object fields)
	{
		// FromObject turns the anonymous object's properties into JSON fields, with nested
		// anonymous objects becoming nested objects; Record("p2", new { name = "Other" }) gives
		// {"name":"Other","_id":{"$oid":"p2"}}.
		JObject record = JObject.FromObject(fields);
		// Set after the fields are copied, so the id given here wins over any _id among the
		// fields.
		record["_id"] = new JObject { ["$oid"] = id };
		return record;
	}

	static JObject Me()
	{
		// Parses the signed-in player's JSON into a new object on every call, so J7 and J8 can
		// change a few fields of their copy and use it as a server reply.
		return JObject.Parse(PR_Profile.Player);
	}

	static string Shown()
	{
		// Many checks wait on this text to know that a flow has reached its message.
		return UI_MessageBox.instance.txtDescription.Text;
	}

	[Fact]
	public void J6_ViewMyProfileAndAnotherPlayers()
	{
		// 1200 coins and 30 gems, which Show must display unchanged from the session.
		SignIn(1200, 30, "Tester");
		// The stored player is renamed only on the server, so Show still reads "Tester" and only
		// the refresh brings the new name.
		Server.StorePlayer(PR_Profile.AccessToken, new JObject { ["name"] = "Tester Renamed" });
		// The other player's coins, 777, are what the other-profile box is awaited on below.
		Server.SetReply("/player/info", Record("p2", new { name = "Other", credits = 777, gems = 8, country_code = "mm" }));
		// Besides the box under test, Build is given every box and manager this flow opens or
		// uses.
		Box_MyProfile profile = Build<Box_MyProfile>(typeof(Box_OtherPlayerProfile), typeof(PlayerItem), typeof(Tab_MyProfile), typeof(MyConfigurationsManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager), typeof(IconManager));
		Engine.RunFor(1f);

		profile.Show();
		Assert.Equal(new[] { "Tester", "1200", "30" }, new[] { profile.txtTitle.Text, profile.txtCoins.Text, profile.txtGems.Text });
		Tap(profile.btnRefresh);
		Until(() => profile.txtTitle.Text == "Tester Renamed");
		Assert.Equal("GET", Sent("/player").Method);

		PlayerItem item = Scenes.Root<PlayerItem>();
		// The item is given only a name, so the coins shown later can only come from the
		// /player/info reply.
		item.Initialise(new PR_Player(Record("p2", new { name = "Other" })));
		Tap(item.btnMore);
		Box_OtherPlayerProfile other = Box_OtherPlayerProfile.instance;
		Until(() => other.txtCoins.Text == "777");
		// The query's player_id is the record's _id, p2.
		Assert.Equal("p2", Sent("/player/info").Query["player_id"]);
		Assert.True(other.GetComponent<CanvasGroup>().interactable);
		Assert.Equal("Other", other.txtName.Text);

		// The profile tab shows the user's phone numbers as a refresh of the user brings them.
		JObject user = JObject.Parse(PR_Profile.User);
		user.Remove("player_id");
		// This phone number is what the tab is awaited on after its refresh.
		user["ph_mpt"] = "09420000001";
		// The reply has the shape of a user reply: a code, the user, the player from Me() and the
		// same access token, passed as a string.
		Server.SetReply("/user", new JObject { ["code"] = 200, ["user"] = user, ["player"] = Me(), ["token"] = new JObject { ["token"] = PR_Profile.AccessToken } }.ToString());
		Tab_MyProfile tab = Scenes.Root<Tab_MyProfile>();
		// Only a user refresh sets the session's user object: before one, the tab still shows the player.
		GlobalVariables.User = null;
		tab.Show();
		// With no user object, the coins shown are the session player's credits.
		Assert.Equal(GlobalVariables.Player.credits.ToString(), tab.txtCoins.Text);
		// The refresh asks /user, whose reply fills in the phone number.
		tab.onRefresh();
		Until(() => tab.txtPhoneMPT.Text == "09420000001");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J7_ChooseAndBuyAnAvatar()
	{
		// 300 coins and 150 gems: av1 and av2 cost 100 gems each and av3 costs 200 coins.
		SignIn(300, 150, "Tester");
		Server.Store("/avaters", new JArray(
			Record("av1", new { type = "Avater_001", gems = 100, title = new { mm = "Cat" } }),
			Record("av2", new { type = "Avater_002", gems = 100, title = new { mm = "Dog" } }),
			Record("av3", new { type = "Avater_003", credits = 200, title = new { mm = "Fox" } })));
		JObject bought = Me();
		bought["gems"] = 50;
		// After buying av1 the reply holds 50 gems (150 - 100) and lists av1 as owned, so av2 at
		// 100 gems can no longer be afforded.
		bought["avater_ids"] = new JArray("av1");
		Server.SetReply("/avater/buy", bought);
		// Choosing the avatar gets the same reply as buying it.
		Server.SetReply("/avater/player", bought);
		Build<MainMenuManager>(typeof(Menu_Avaters), typeof(Menu_AvaterDetails), typeof(SpawnManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager));
		Engine.RunFor(1f);

		// Opening the menu makes it fetch the list of three avatars.
		MainMenuManager.instance.CreateBox(MenuType.AvatersMenu);
		Menu_Avaters avaters = Scenes.Root<Menu_Avaters>();
		Until(() => avaters.parentItems.childCount == 3);
		// One more frame passes before the first item's title is read.
		Engine.Step();
		AvaterItem cat = avaters.parentItems.GetChild(0).GetComponent<AvaterItem>();
		Assert.Equal("Cat", cat.txtTitle.Text);
		Tap(cat.btnItem);
		Menu_AvaterDetails details = Scenes.Root<Menu_AvaterDetails>();
		// The details box becomes the main menu's active object, which Back hands back to the
		// list.
		Assert.Same(details, MainMenuManager.instance.activeObject);
		Assert.True(details.btnBuy.gameObject.activeSelf);

		Tap(details.btnBuy);
		// Use only appears once the buy reply lists av1 among the owned avatars.
		Until(() => details.btnUse.gameObject.activeSelf);
		Assert.Equal("av1", Sent("/avater/buy").Fields["avater_id"]);
		Assert.True(details.objStatusBought.activeSelf);
		Tap(details.btnUse);
		Until(() => Sent("/avater/player") != null);
		Assert.Equal("av1", Sent("/avater/player").Fields["avater_id"]);
		// Using the avatar also sets the session's avatar id.
		Assert.Equal("av1", PR_Profile.AvaterID);
		Assert.True(details.objStatusUsing.activeSelf);

		// Back to the list; the second avatar costs more gems than are left.
		Tap(details.btnBack);
		Assert.Same(avaters, MainMenuManager.instance.activeObject);
		Engine.Step();
		Tap(avaters.parentItems.GetChild(1).GetComponent<AvaterItem>().btnItem);
		// The price check is made on the client: 100 gems against the 50 left shows the message
		// and sends nothing, so only one buy request exists.
		Tap(details.btnBuy);
		Assert.Equal("ID_NotEnoughCredits", Shown());
		Assert.Single(Server.Requests.Where(r => r.Path.EndsWith("/avater/buy")));
		// The third is priced in coins, which the player holds.
		CloseMessage();
		Tap(details.btnBack);
		Engine.Step();
		Tap(avaters.parentItems.GetChild(2).GetComponent<AvaterItem>().btnItem);
		Tap(details.btnBuy);
		// av3 costs 200 coins against 300 held, so its buy request goes out.
		Until(() => Sent("/avater/buy").Fields["avater_id"] == "av3");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J8_ManageMyThings()
	{
		SignIn(500, 20, "Tester");
		// The badge picture is served by the scripted server, so its requests can be counted.
		string badge = Server.Url + "/art/badge1.png";
		// Two things of mine: a badge with a 300-pixel icon and a house, hence two items in the
		// list.
		Server.Store("/player/sellable_items", new JArray(Record("b1", new { type = "badge", images = new { icon_url_300 = badge } }), Record("h1", new { type = "house" })));
		JObject badged = Me();
		badged["key_value_data"] = new JObject { ["badge_url"] = badge };
		// The reply to a key-value update already carries the badge URL, which is what the player
		// is awaited on after Use.
		Server.SetReply("/v2.1/player/key_value_data", badged);
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_MyThings), typeof(Box_MoreMySellableItem), typeof(Box_MyProfileExtended), typeof(MySortableItem),
			typeof(Box_MyHome), typeof(Box_GameInfo), typeof(Box_BuyHouses), typeof(Box_BuyCars), typeof(Box_BottomBar), typeof(Box_Shop), typeof(MyConfigurationsManager), typeof(SpawnManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager), typeof(ToastBox));
		Engine.RunFor(1f);

		Tap(more.btnMyThings);
		Box_MyThings things = Box_MyThings.instance;
		Until(() => things.parentItems.childCount == 2);
		Assert.Equal("GET", Sent("/player/sellable_items").Method);

		// My profile's badge slots, filled from my badges by index, each with its picture: Use puts slot 0's on as the badge.
		Server.Store("/my_sellable_items", new JArray(Record("m1", new { index = 0, sellable_item_id = "b1" })));
		Box_MyProfileExtended profile = Box_MyProfileExtended.instance;
		// The picture requests are counted before Show, so the wait below proves the slot fetched
		// the picture again.
		int pictures = Server.Requests.Count(r => r.Path == "/art/badge1.png");
		profile.Show();
		Until(() => Server.Requests.Count(r => r.Path == "/art/badge1.png") > pictures);
		Assert.Equal("badge", Sent("/my_sellable_items").Query["type"]);
		MySortableItem slot = profile.badgeSlots[0];
		Tap(slot.btnItem);
		Tap(Box_MoreMySellableItem.instance.btnUse);
		// The player's key_value_data is replaced from the reply, so the badge URL appears there
		// once the request has returned.
		Until(() => GlobalVariables.Player.key_value_data.ParseString("badge_url") == badge);
		Request used = Sent("/v2.1/player/key_value_data");
		Assert.Equal("badge_url", used.Fields["key_value_data_field"]);
		Assert.Equal(badge, used.Fields["data"]);

		// Remove takes slot 0's badge out, and the box hears of it; Put fills the free slot 1 from my things, where
		// the removed badge may be put again.
		Tap(slot.btnItem);
		Tap(Box_MoreMySellableItem.instance.btnRemove);
		// Up to 5 seconds are allowed, since the delete is only done once the busy indicator has
		// faded to alpha 0.
		Until(() => Sent("/my_sellable_item/delete") != null && BusyIndicatorBox.instance.GetComponent<CanvasGroup>().alpha == 0, 5f);
		Assert.Equal("b1", Sent("/my_sellable_item/delete").Fields["sellable_item_id"]);
		Engine.RunFor(0.5f);
		// Slot 1 is empty, so tapping it opens My Things to choose a badge to put there.
		Tap(profile.badgeSlots[1].btnItem);
		Until(() => things.parentItems.GetComponentInChildren<MyThingItem>(false) != null);
		MyThingItem[] mine = things.parentItems.GetComponentsInChildren<MyThingItem>(false);
		// After the removal no badge is in a slot, so every item offers Use.
		Assert.All(mine, item => Assert.True(item.btnUse.gameObject.activeSelf));
		Tap(mine[0].btnUse);
		Until(() => profile.bActive);
		// The slot tapped, 1, is sent as the index of the new placement.
		Assert.Equal("1", Server.Requests.Last(r => r.Method == "POST" && r.Path.EndsWith("/my_sellable_items")).Fields["index"]);

		// A badge in a slot shows "using" and can't be put into another.
		Engine.RunFor(0.5f);
		// Slot 2 opens the list once more, where the badge just put in slot 1 is the single item
		// marked as in use.
		Tap(profile.badgeSlots[2].btnItem);
		Until(() => things.bActive);
		Assert.Single(things.parentItems.GetComponentsInChildren<MyThingItem>(false), item => item.objUsing.activeSelf && !item.btnUse.gameObject.activeSelf);
		Tap(things.btnBack);

		// From the bottom bar's Others, Buy at home opens the store (the bar stands on Store) on its houses, and
		// again, from Others, on its cars.
		Toggle(Box_BottomBar.instance.btnOthers);
		Box_MyHome home = Box_MyHome.instance;
		// Shown with 0 as its argument before the houses button is tapped.
		home.Show(0);
		Tap(home.btnHouses);
		Tap(Box_BuyHouses.instance.btnBuy);
		// The null-conditional covers the frames before any /sellable_items request exists.
		Until(() => Sent("/sellable_items")?.Query["type"] == "house");
		Assert.True(Box_BottomBar.instance.btnStore.IsOn());
		Assert.False(Box_BottomBar.instance.btnOthers.IsOn());
		Assert.True(Box_Shop.instance.GetComponent<CanvasGroup>().interactable);
		// The shop takes input and the houses box gives it up while the shop is on top.
		Assert.False(Box_BuyHouses.instance.GetComponent<CanvasGroup>().interactable);
		Tap(Box_Shop.instance.btnBack);
		Until(() => !Box_Shop.instance.bActive);
		Toggle(Box_BottomBar.instance.btnOthers);
		Tap(home.btnCars);
		// The count is taken before the second buy, so exactly one new store request must follow,
		// this time for cars.
		int asked = Server.Requests.Count(r => r.Path == "/sellable_items");
		Tap(Box_BuyCars.instance.btnBuy);
		Until(() => Sent("/sellable_items").Query["type"] == "car" && Box_Shop.instance.bActive);
		Assert.Equal(asked + 1, Server.Requests.Count(r => r.Path == "/sellable_items"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J9_FindAddAndManageFriends()
	{
		SignIn(500, 20, "Tester");
		Server.Store("/user/friends", new JArray(Record("u-alice", new { name = "Alice" })));
		Server.Store("/user/friend_requests", new JArray(Record("r1", new { sender_user_id = "u-bob", sender_name = "Bob" })));
		Server.Store("/user/find", new JArray(Record("u-carol", new { name = "Carol" })));
		// The signed-in Facebook user has one friend, Faye, whom the Facebook panel is expected to
		// list.
		Facebook.Unity.FB.StandInUser = new Facebook.Unity.FBStandInUser { Id = "10001", Friends = new JArray(new JObject { ["id"] = "10002", ["name"] = "Faye" }) };
		Facebook.Unity.FB.LogInWithReadPermissions();
		Box_Social box = Build<Box_Social>(typeof(Box_Friends), typeof(Box_FriendRequests), typeof(Box_FacebookFriends), typeof(Box_SearchPlayers), typeof(Box_MoreUserInfo), typeof(MyConfigurationsManager),
			typeof(Box_OtherPlayerProfile), typeof(IconManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager), typeof(Localisation));
		Engine.RunFor(1f);

		box.Show();
		Box_Friends friends = Scenes.Root<Box_Friends>();
		// The null-conditional covers the frames before the first friend item is spawned.
		Until(() => friends.scroller.GetComponentInChildren<FriendItem>(false)?.txtName.text == "Alice");
		Assert.Equal("GET", Sent("/user/friends").Method);
		Tap(box.toggleRequests.GetComponent<Toggle>());
		FriendRequestItem request = Scenes.Root<Box_FriendRequests>().scroller.GetComponentInChildren<FriendRequestItem>(false);
		Assert.Equal("Bob", request.txtName.text);
		Tap(request.btnAccept);
		// An accepted request's item is hidden.
		Until(() => !request.gameObject.activeSelf);
		Assert.Equal("u-bob", Sent("/user/friend/respond_request").Fields["sender_user_id"]);
		// Accepting is sent as respond_status "true" for Bob's user id.
		Assert.Equal("true", Sent("/user/friend/respond_request").Fields["respond_status"]);

		// The Facebook panel, hidden until its toggle, lists the Facebook friends.
		Box_FacebookFriends facebook = Scenes.Root<Box_FacebookFriends>();
		Assert.False(facebook.gameObject.activeSelf);
		Tap(box.toggleFacebook.GetComponent<Toggle>());
		Until(() => facebook.scroller.GetComponentInChildren<FriendItem>(false)?.txtName.text == "Faye");

		// Search: an empty text is refused; a name finds the player, who is then asked to be a friend.
		Box_SearchPlayers search = Box_SearchPlayers.instance;
		search.Show();
		Tap(search.btnSearch);
		Assert.Equal("No search texts provided", Shown());
		// An empty text is rejected on the client, with no /user/find request.
		Assert.Null(Sent("/user/find"));
		CloseMessage();
		search.inputFieldText.text = "Carol";
		Tap(search.btnSearch);
		Until(() => search.scroller.GetComponentInChildren<FriendItem>(false)?.txtName.text == "Carol");
		Assert.Equal("Carol", Sent("/user/find").Query["name"]);
		Box_MoreUserInfo info = Box_MoreUserInfo.instance;
		// This user record carries player_id p-carol, which View Profile passes to /player/info.
		info.Show(new PR_User(Record("u-carol", new { name = "Carol", player_id = "p-carol" })), Vector3.zero);
		Tap(info.btnViewProfile);
		Until(() => Box_OtherPlayerProfile.instance.bActive && Sent("/player/info") != null);
		Assert.Equal("p-carol", Sent("/player/info").Query["player_id"]);
		// Shown again for a record without player_id before the next button is tapped.
		info.Show(new PR_User(Record("u-carol", new { name = "Carol" })), Vector3.zero);
		Tap(info.btnRemoveFromFriend);
		Until(() => Shown() == "Friend request sent!");
		Assert.Equal("u-carol", Sent("/user/friends").Fields["user_id"]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J10_SeeBlockedPlayersBlockAndReport()
	{
		SignIn(500, 20, "Tester");
		Server.Store("/user/blocks", new JArray(Record("u-dave", new { name = "Dave" })));
		JObject blocker = JObject.Parse(PR_Profile.User);
		blocker["blocked_user_ids"] = new JArray("u-dave", "u-eve");
		// The reply is set for POST only, so the list request still reads the stored Dave record
		// while Block gets back a user blocking u-dave and u-eve.
		Server.SetReply("/user/blocks", blocker, 200, "POST");
		Box_BlockedPlayers blocked = Build<Box_BlockedPlayers>(typeof(Box_MoreUserInfo), typeof(Box_Report), typeof(MyConfigurationsManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager), typeof(ToastBox), typeof(Localisation));
		Engine.RunFor(1f);

		blocked.Show();
		Until(() => blocked.scroller.GetComponentInChildren<FriendItem>(false)?.txtName.text == "Dave");
		Assert.Equal("GET", Sent("/user/blocks").Method);
		// The list is paged: 30 per page, first page index 0.
		Assert.Equal(new[] { "30", "0" }, new[] { Sent("/user/blocks").Query["count_per_page"], Sent("/user/blocks").Query["page_index"] });

		// Eve's player record carries her user id, u-eve, which Block sends instead of the player
		// id p-eve.
		PR_Player eve = new PR_Player(Record("p-eve", new { user_id = "u-eve", name = "Eve" }));
		Box_MoreUserInfo info = Box_MoreUserInfo.instance;
		info.Show(eve, Vector3.zero);
		Tap(info.btnBlock);
		Until(() => Shown() == "You've successfully blocked your friend.");
		Assert.Equal("u-eve", Sent("/user/blocks").Fields["user_id"]);
		// IsBlocked reads the session user as updated from the block reply.
		Assert.True(PR_User.IsBlocked("u-eve"));
		CloseMessage();

		// A report for "others" needs a text of 10 characters at least.
		Box_Report report = Box_Report.instance;
		report.Show(eve);
		Tap(report.toggleOthers.GetComponent<Toggle>());
		// "cheats" has 6 characters, under the 10 needed, so only a toast appears and no report is
		// sent.
		report.inputMessage.text = "cheats";
		Tap(report.btnReport);
		Assert.Equal("ID_WriteSomethingToReport", ToastBox.instance.txtToast.Text);
		Assert.Null(Sent("/player/reports"));
		// 24 characters, enough for the report to go out.
		report.inputMessage.text = "He cheats at every table";
		Tap(report.btnReport);
		Until(() => Shown() == "ID_ReportSuccessfulMessage");
		Assert.Equal("p-eve", Sent("/player/reports").Fields["player_id_to"]);
		Assert.Equal("He cheats at every table", Sent("/player/reports").Fields["message"]);
		CloseMessage();

		// The user-info box's Report reports the player it shows.
		info.Show(eve, Vector3.zero);
		Tap(info.btnReport);
		Until(() => Shown() == "ID_PlayerReported");
		Assert.Equal("p-eve", Sent("/player/reports").Fields["player_id_to"]);
		// This button sends a fixed message rather than one typed by the player.
		Assert.Equal("He's cheating the game!", Sent("/player/reports").Fields["message"]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J11_TransferCoinsOrGems()
	{
		// 5500 coins and 600 gems, the limits the sliders must stay within.
		SignIn(5500, 600, "Tester");
		// The gem transfer is refused with status 400 and a text body.
		Server.SetReply("/v2/player/transfer_gems", (object)"Not enough gems", 400);
		Box_MoreUserInfo info = Build<Box_MoreUserInfo>(typeof(Box_CreditsTransfer), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager), typeof(ToastBox));
		Engine.RunFor(1f);

		info.Show(new PR_Player(Record("p-eve", new { user_id = "u-eve", name = "Eve" })), Vector3.zero);
		Tap(info.btnTransferCredits);
		Box_CreditsTransfer transfer = Box_CreditsTransfer.instance;
		// A player without a staff role picks the amount on the slider, which stops at the balance.
		Assert.False(transfer.inputFieldCredits.interactable);
		// Slider value 9 gives 5000 of the 5500 coins and 500 of the 600 gems.
		transfer.sliderCredits.Value = 9;
		Assert.Equal("5000", transfer.inputFieldCredits.text);
		transfer.sliderGems.Value = 9;
		Assert.Equal("500", transfer.inputFieldGems.text);
		Tap(transfer.btnTransferCredits);
		Until(() => Shown() == "ID_TransferCompleted");
		Assert.Equal("p-eve", Sent("/v2/player/transfer_credits").Fields["player_id_to"]);
		Assert.Equal("5000", Sent("/v2/player/transfer_credits").Fields["amount"]);
		// After the transfer the session player's coins stay at 5500 and the name at Tester.
		Assert.Equal(5500L, (long)PR_Player.Player.credits);
		Assert.Equal("Tester", PR_Player.Player.name);
		CloseMessage();

		// The server's refusal is shown and the amount kept.
		transfer.Show("p-eve", false);
		transfer.sliderGems.Value = 2;
		Tap(transfer.btnTransferGems);
		Until(() => Shown() == "Not enough gems");
		Assert.Equal("500", Sent("/v2/player/transfer_gems").Fields["amount"]);
		// After the refusal the field still shows 500, the amount that was sent.
		Assert.Equal("500", transfer.inputFieldGems.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J12_UseTheSocialTimeline()
	{
		SignIn(500, 20, "Tester");
		// A post I like (my id among its likes), and that I have shared by the time its details come.
		string me = PR_User.User.my_id;
		Server.Store("/social/posts", new JArray(Record("s1", new { title = "Hello", description = "World", user_id = "u-other", likes = new JArray(me), shares = new JArray(), comments = new JArray() })));
		// The details reply differs from the list by also having my id among its shares.
		Server.SetReply("/social/post/details", Record("s1", new { title = "Hello", user_id = "u-other", likes = new JArray(me), shares = new JArray(me), comments = new JArray() }));
		Server.Store("/social/post/comments", new JArray(Record("c1", new { title = "Nice one" })));
		Tab_Timelines tab = Build<Tab_Timelines>(typeof(Box_Timeline), typeof(Box_FriendsTimeline), typeof(Box_Notifications), typeof(Box_Comments), typeof(Box_NewPost), typeof(Box_SocialPostDetails),
			typeof(SpawnManager), typeof(BusyIndicatorBox), typeof(UI_MessageBox), typeof(SoundManager));
		Engine.RunFor(1f);
		// Building the tab asks for nothing; the posts are only requested once it is shown and its
		// toggle tapped.
		Assert.Null(Sent("/social/posts"));
		tab.Show();
		Tap(tab.toggleTimeline.GetComponent<Toggle>());
		Box_Timeline timeline = Box_Timeline.instance;
		Until(() => timeline.scroller.GetComponentInChildren<PR_TimelineItem>(false) != null);
		Engine.Step();
		PR_TimelineItem post = timeline.scroller.GetComponentInChildren<PR_TimelineItem>(false);
		// Title and description are joined by a newline.
		Assert.Equal("Hello\nWorld", post.txtTitle.Text);
		// TrimEnd lets a path with or without a trailing slash match, and the list asks for both
		// activities and posts.
		Assert.Contains(Server.Requests, r => r.Path.TrimEnd('/').EndsWith("/social/posts") && r.Query["type"] == "activity,post");

		// The button reads Liked because my id is among the post's likes.
		Assert.Equal("Liked", post.btnLike.txtTitle.Text);
		Tap(post.btnLike);
		// Tapping Like on a liked post takes the like back at once, so its one like drops to 0.
		Assert.Equal("0 likes 0 shares 0 comments", post.txtStatus.Text);
		Tap(post.btnShare);
		Until(() => Sent("/social/post/like") != null && Sent("/social/post/share") != null);
		// The like request carries status "false", taking the like back.
		Assert.Equal("false", Sent("/social/post/like").Fields["status"]);
		Assert.Equal("s1", Sent("/social/post/share").Fields["social_post_id"]);
		// A second share of the post just shared only warns; no second share goes out.
		Tap(post.btnShare);
		Until(() => Message() == "ID_AlreadyShared");
		CloseMessage();
		Assert.Equal(1, Server.Requests.Count(r => r.Path.EndsWith("/social/post/share")));
		// Opening the post fetches its details, whose shares include my id.
		Tap(post.btnItem);
		Box_SocialPostDetails details = Box_SocialPostDetails.instance;
		Until(() => details.btnShare.txtTitle.Text == "Shared");
		Assert.Equal("Liked", details.btnLike.txtTitle.Text);
		// Like on the details of a post I like takes the like back.
		int likes = Server.Requests.Count(r => r.Path.EndsWith("/social/post/like"));
		Tap(details.btnLike);
		Until(() => Server.Requests.Count(r => r.Path.EndsWith("/social/post/like")) == likes + 1);
		Assert.Equal("false", Sent("/social/post/like").Fields["status"]);
		// Taking the like back turns the button's title back to Like.
		Assert.Equal("Like", details.btnLike.txtTitle.Text);

		Tap(post.btnComment);
		Box_Comments comments = Box_Comments.instance;
		Until(() => comments.spawnPoint.GetComponentInChildren<CommentItem>(false) != null);
		Assert.Equal("Nice one", comments.spawnPoint.GetComponentInChildren<CommentItem>(false).txtTitle.Text);
		// The comments are fetched for the post's id, s1.
		Assert.Equal("s1", Sent("/social/post/comments").Query["social_post_id"]);
		comments.inputFieldText.text = "Great!";
		Tap(comments.btnSubmit);
		Until(() => Shown() == "ID_CommentCreated");
		// The new comment is posted with its text as title.
		Assert.Equal("Great!", Sent("/social/post/comments").Fields["title"]);
		CloseMessage();

		Box_NewPost newPost = Box_NewPost.instance;
		newPost.Show();
		newPost.inputFieldTitle.text = "My day";
		newPost.inputFieldPostDetails.text = "Won a table";
		Tap(newPost.btnSubmit);
		Until(() => Shown() == "ID_PostCreated");
		Assert.Equal("My day", Sent("/social/posts").Fields["title"]);
		// A post made here is sent with type "post".
		Assert.Equal("post", Sent("/social/posts").Fields["type"]);
		Assert.Empty(Engine.Exceptions);
	}

	// OK on the message box once it has come up, then until it has gone.
	static void CloseMessage()
	{
		// Used after each message that is checked, so the next flow starts with the box closed.
		Engine.RunFor(0.6f);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => !UI_MessageBox.instance.bActive);
	}

	static void Tap(Toggle toggle)
	{
		// Setting isOn raises the toggle's value-changed callback only when it was off, so tapping
		// a toggle that is already on does nothing; the 0.3 seconds let the handlers run.
		toggle.isOn = true;
		Engine.RunFor(0.3f);
	}
}
