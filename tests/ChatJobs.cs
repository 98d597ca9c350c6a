/*
 * Exercises the game's chat from the player's side: the lobby chat with stickers and bad-word
 * bans, private messages, chat at a Photon table with emojis and gifts, received gifts, chat
 * packs, and a friend's invite into their room. Each test first stores the replies the server
 * should give with Server.Store or SetReply, builds the boxes it needs with Build, and drives them
 * with taps and Until waits. OpenLobbyChat and SitAtTable put the boxes into a known state before
 * a test starts. FromFriend builds the payload a friend's client publishes through ChatServer.
 * Results are read back from Sent requests, ChatServer.messages and PhotonServer.rpcs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRex;
using ExitGames.Client.Photon.Chat;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ChatJobs : GameTest
{
	/// <summary>
	/// The lobby channel's name; tests filter ChatServer.messages by it to see what the game
	/// published to the lobby, and FromFriend's messages are published to it.
	/// </summary>
	const string PublicChannel = "app_sku_public_";

	// Types into the field and leaves it (the keyboard's Done), which ends the edit.
	static void Type(UI_UnityInputField field, string text)
	{
		// The field is selected, filled, then deselected; the Step gives the game a frame to act
		// on the end of the edit, so a caller such as J13_BadWordsWarnThenBan can read Message()
		// at once without a wait.
		EventSystem.current.SetSelectedGameObject(field.gameObject);
		field.text = text;
		EventSystem.current.SetSelectedGameObject(null);
		Engine.Step();
	}

	// Types into the field and taps the button: the tap moves the selection from the field, which ends the edit.
	static void Type(UI_UnityInputField field, UI_Button button, string text)
	{
		EventSystem.current.SetSelectedGameObject(field.gameObject);
		field.text = text;
		// Moving the selection onto the button ends the edit, as deselecting does in the other
		// overload, before Tap presses it.
		EventSystem.current.SetSelectedGameObject(button.gameObject);
		Tap(button);
	}

	/// <summary>
	/// Hides the base class's Message with a direct read of the box's description text, whether or
	/// not the box is shown at that moment.
	/// </summary>
	static new string Message()
	{
		return UI_MessageBox.instance.txtDescription.Text;
	}

	static ChatItem[] Items(Adapter_OSAChat adapter)
	{
		// GetComponentsInChildren leaves out inactive children here, so only chat items currently
		// shown are counted.
		return adapter.content.GetComponentsInChildren<ChatItem>();
	}

	// Box_Chat opened by the bottom bar's Chat (outside a room), connected to the public channel with its history shown
	// (that many messages of it).
	static Box_Chat OpenLobbyChat(int shown, params JObject[] history)
	{
		// Stored before Build, so the chat's first /chat/messages request gets this history. The
		// wait needs the box shown, a chat channel set and exactly the given count of items:
		// J13_ChatInThePublicLobby stores two messages but waits for one, because the second
		// sender is blocked.
		Server.Store("/chat/messages", new JArray(history));
		Box_Chat box = Build<Box_Chat>(typeof(Box_BottomBar), typeof(MenuChatManager), typeof(Box_ChatMessages), typeof(Box_ChatList), typeof(Box_Stickers), typeof(UI_MessageBox),
			typeof(ToastBox), typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(Localisation), typeof(SoundManager));
		// The boxes hide themselves as the scene starts.
		Engine.RunFor(1f);
		Switch(Box_BottomBar.instance.btnChat);
		Until(() => box.bActive && MenuChatManager.instance.chatChannel != null && Items(box.adapterChat).Length == shown);
		return box;
	}

	static JObject Said(string playerId, string userId, string name, string message)
	{
		// created_at is fixed so every run stores the same history.
		return new JObject { ["player_id"] = playerId, ["user_id"] = userId, ["player_name"] = name, ["message"] = message, ["created_at"] = "2020-01-01T10:00:00Z" };
	}

	[Fact]
	public void J13_ChatInThePublicLobby()
	{
		SignIn(name: "Tester");
		// Added before the chat opens, so the blocked sender's "Go away" is never among the shown
		// items.
		GlobalVariables.User.blocked_user_ids.Add("u-blocked");
		Box_Chat box = OpenLobbyChat(1, Said("p-friend", "u-friend", "Friend", "Hi there"), Said("p-rude", "u-blocked", "Rude", "Go away"));
		Assert.Equal("Hi there", Items(box.adapterChat)[0].txtMessage.text);
		// The history request asks for the public room when the chat is opened outside a table.
		Assert.Equal("public", Sent("/chat/messages").Query["room_name"]);

		Type(box.inputField, box.btnSubmit, "Hello all");
		Until(() => Items(box.adapterChat).Length == 2);
		Assert.Equal("Hello all", Items(box.adapterChat)[1].txtMyMessage.text);
		// One send is checked in four places: the publish on the public channel, the POST stored
		// with type public, the cleared input field, and the last text item of Box_ChatMessages,
		// searched with inactive items included.
		ChatServerMessage published = ChatServer.messages.Last(m => m.channel == PublicChannel);
		Assert.Equal("Hello all", ((Dictionary<string, string>)published.message)["message"]);
		Request stored = Sent("/chat/messages");
		Assert.Equal("POST", stored.Method);
		Assert.Equal("Hello all", stored.Fields["message"]);
		Assert.Equal("public", stored.Fields["type"]);
		Assert.Equal(string.Empty, box.inputField.text);
		Assert.Equal("Hello all", Box_ChatMessages.instance.parentChat.GetComponentsInChildren<ChatItem_Text>(true).Last().txtMessage.Text);
		// A message that comes while the box is hidden shows once it opens again.
		Tap(box.btnBack);
		Engine.RunFor(1f);
		ChatServer.Publish(PublicChannel, "u-friend", FromFriend("chat", "See you"));
		Engine.RunFor(1f);
		Tap(Box_ChatList.instance.btnBack);
		Until(() => Items(box.adapterChat).Length == 3);
		Assert.Equal("Friend", Items(box.adapterChat)[2].txtName.text);
		Assert.Equal("See you", Items(box.adapterChat)[2].txtMessage.text);
		// The device's back key goes to the chat list, as the back button does.
		Until(() => box.bActive);
		// The key is held for one Step and then released, so the game sees one press; RunFor lets
		// the boxes finish hiding and showing before their states are checked.
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Engine.SetKey(KeyCode.Escape, false);
		Engine.RunFor(1f);
		Assert.True(Box_ChatList.instance.bActive);
		Assert.False(box.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J13_SendAStickerInTheLobby()
	{
		SignIn();
		// The sticker image is served from the test server's own URL, so the same string can be
		// compared in the history, the publish and the POST.
		string image = Server.Url + "/img/cat.png";
		Server.Store("/player/sticker_groups", new JArray(new JObject { ["_id"] = new JObject { ["$oid"] = "g1" }, ["title"] = "Cats" }));
		Server.Store("/stickers", new JArray(new JObject { ["_id"] = new JObject { ["$oid"] = "s1" }, ["images"] = new JObject { ["icon_url_300"] = image } }));
		// Another player's sticker after a friend's text shows its own sender.
		JObject sticker = Said("p-cat", "u-cat", "Cat", "");
		sticker["sticker_url"] = image;
		Box_Chat box = OpenLobbyChat(2, Said("p-friend", "u-friend", "Friend", "Hi there"), sticker);
		Assert.Equal("Cat", Items(box.adapterChat)[1].txtName.text);

		Tap(box.btnSticker);
		// Opening stickers loads the groups, then the stickers of group g1, as the
		// sticker_group_id query shows.
		Until(() => Box_Stickers.instance.bActive && Box_Stickers.instance.parentItems.GetComponentsInChildren<StickerItem>().Length == 1);
		Assert.Equal("g1", Sent("/stickers").Query["sticker_group_id"]);
		Tap(Box_Stickers.instance.parentItems.GetComponentInChildren<StickerItem>(false).btnSticker);

		// After the tap, the chat holds three items and the sticker box is closed; the new item
		// shows the own-sticker image, and both the publish and the stored POST carry the
		// sticker's URL, the POST also its id s1.
		Until(() => Items(box.adapterChat).Length == 3 && !Box_Stickers.instance.bActive);
		Assert.True(Items(box.adapterChat)[2].imgMySticker.gameObject.activeSelf);
		Assert.Equal(image, ((Dictionary<string, string>)ChatServer.messages.Last(m => m.channel == PublicChannel).message)["sticker_url"]);
		Assert.Equal("s1", Sent("/chat/messages").Fields["sticker_id"]);
		Assert.Equal(image, Sent("/chat/messages").Fields["sticker_url"]);

		// A refused reload leaves the scroll snap no page of the earlier load.
		Server.SetReply("/player/sticker_groups", (object)"Try later", 500);
		Tap(box.btnSticker);
		Until(() => UI_MessageBox.instance.bActive);
		Assert.Empty(Box_Stickers.instance.horizontalScrollSnap.ChildObjects);
	}

	[Fact]
	public void J13_BadWordsWarnThenBan()
	{
		SignIn();
		// Empty history, so the wait is for zero items.
		Box_Chat box = OpenLobbyChat(0);

		// The first bad word shows the level-one warning at once and stores the message with type
		// banned, but sends no ban and does not quit.
		Type(box.inputField, "you idiot");
		Assert.Equal("ID_BadWordLevel01", Message());
		Until(() => Sent("/chat/messages").Method == "POST");
		Assert.Equal("banned", Sent("/chat/messages").Fields["type"]);
		Assert.Equal("you idiot", Sent("/chat/messages").Fields["message"]);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => !UI_MessageBox.instance.bActive);
		Assert.Null(Sent("/player/ban"));
		Assert.False(Engine.QuitRequested);

		Type(box.inputField, "shit happens");
		Assert.Equal("ID_BadWordLevel02", Message());
		// Waits both for the ban request and for the stored message to be the second text, then OK
		// on the level-two message quits the game.
		Until(() => Sent("/player/ban") != null && Sent("/chat/messages").Fields["message"] == "shit happens");
		Assert.Equal("ID_BannedReason_BadWords", Sent("/player/ban").Fields["banned_reason"]);
		Tap(UI_MessageBox.instance.btnEnter);
		Assert.True(Engine.QuitRequested);
		// Neither bad message was published to the lobby.
		Assert.DoesNotContain(ChatServer.messages, m => m.channel == PublicChannel);
	}

	[Fact]
	public void J14_SendAPrivateMessage()
	{
		SignIn(name: "Tester");
		// The conversation list has one entry, the friend, started by this player.
		Server.Store("/chat/private_message/players", new JArray(new JObject { ["_id"] = new JObject { ["$oid"] = "p-friend" }, ["name"] = "Friend",
			["player_id_from"] = PR_Player.ID, ["player_name_from"] = "Tester" }));
		// Beside it, a message of another conversation.
		JObject elsewhere = Said(PR_Player.ID, PR_User.User.my_id, "Tester", "To someone else");
		elsewhere["player_id_to"] = "p-other";
		Server.Store("/chat/private_messages", new JArray(Said("p-friend", "u-friend", "Friend", "Are you there?"), elsewhere));
		Box_ChatList list = Build<Box_ChatList>(typeof(Box_PrivateChat), typeof(Box_Stickers), typeof(UI_MessageBox), typeof(ToastBox), typeof(BusyIndicatorBox),
			typeof(SpawnManager), typeof(SoundManager));
		// The boxes hide themselves as the scene starts, so Show is called only after that has
		// run.
		Engine.RunFor(1f);
		list.Show();
		Until(() => list.parentItems.GetComponentsInChildren<btnPrivateChat>().Length == 1);
		Engine.Step();
		btnPrivateChat conversation = list.parentItems.GetComponentInChildren<btnPrivateChat>(false);
		Assert.Equal("Friend", conversation.txtName.text);

		Tap(conversation.btnChat);
		Box_PrivateChat chat = Box_PrivateChat.instance;
		Until(() => chat.bActive && Items(chat.adapterChat).Length == 1);
		Assert.Equal("Friend", chat.txtTitle.Text);
		Assert.Equal("p-friend", Sent("/chat/private_messages").Query["player_id_to"]);
		Assert.Equal("Are you there?", Items(chat.adapterChat)[0].txtMessage.text);

		// The own message appears at index 1 before any wait, the POST follows, and the chat list
		// stays hidden throughout.
		Type(chat.inputField, chat.btnSubmit, "Yes, here");
		Assert.Equal("Yes, here", Items(chat.adapterChat)[1].txtMyMessage.text);
		Until(() => Sent("/chat/private_messages").Method == "POST");
		Assert.Equal("p-friend", Sent("/chat/private_messages").Fields["player_id_to"]);
		Assert.Equal("Yes, here", Sent("/chat/private_messages").Fields["message"]);
		Assert.False(list.bActive);
	}

	// The table's boxes with my avatar seated in a Photon room, as PhotonNetworkManager.PrepareGame seats it.
	static Box_IngameChat SitAtTable()
	{
		Box_IngameChat chat = Build<Box_IngameChat>(typeof(Box_BottomBar), typeof(Box_MyAvater), typeof(AvaterManager), typeof(InGameHUDMenu),
			typeof(Box_InternetSignal), typeof(ChipsManager), typeof(Box_Emojis), typeof(EmojiManager), typeof(Box_Stickers), typeof(UI_MessageBox), typeof(ToastBox),
			typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(PhotonRoomInfoManager), typeof(SoundManager));
		Engine.RunFor(1f);
		// Connects, creates room Table1 and waits for it; bInGame, the nickname and the custom
		// properties (slot 0, player and user ids) are set before the avatar is made, and the wait
		// holds until AvaterManager takes that avatar as this player's and Box_MyAvater is shown.
		PhotonNetwork.ConnectUsingSettings("1");
		Until(() => PhotonNetwork.connected);
		PhotonNetwork.CreateRoom("Table1", new RoomOptions(), TypedLobby.Default);
		Until(() => PhotonNetwork.room != null);
		GlobalVariables.bInGame = true;
		PhotonNetwork.player.NickName = GlobalVariables.Player.name;
		PhotonNetwork.player.SetCustomProperties(new Hashtable { [PhotonEnums.Player.SlotIndex] = 0, [PhotonEnums.Player.PlayerID] = PR_Player.ID,
			[PhotonEnums.Player.UserID] = GlobalVariables.Player.user_id });
		Avater mine = PhotonNetwork.Instantiate("Avater", Vector3.zero, Quaternion.identity, 0).GetComponent<Avater>();
		Until(() => AvaterManager.instance.myAvater == mine && Box_MyAvater.instance.bActive);
		return chat;
	}

	static void Switch(UI_ToggleButton toggle)
	{
		// Sets the Toggle itself rather than tapping, so its group switches the other tabs off;
		// RunFor 0.3 lets the boxes react.
		toggle.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		Engine.RunFor(0.3f);
	}

	[Fact]
	public void J15_ChatAtTheTable()
	{
		SignIn(name: "Tester");
		// One stored message, so the table chat waits for a single item.
		Server.Store("/chat/messages", new JArray(Said("p-friend", "u-friend", "Friend", "Welcome")));
		Box_IngameChat chat = SitAtTable();

		Switch(Box_BottomBar.instance.btnChat);
		Until(() => chat.bActive && Items(chat.adapterChat).Length == 1);
		// The history request uses the room name lower-cased, "table1" for room "Table1", and the
		// game type as its type.
		Assert.Equal("table1", Sent("/chat/messages").Query["room_name"]);
		Assert.Equal(GlobalVariables.gameType.ToString(), Sent("/chat/messages").Query["type"]);

		// One send goes out four ways: an own item, SendMessageRPC with the text as its fourth
		// parameter, ShowChatMessageRPC with it first, and the avatar's bubble; the POST then
		// carries the room name and the chat closes.
		Type(chat.inputField, chat.btnSubmit, "Good luck");
		Assert.Equal("Good luck", Items(chat.adapterChat)[1].txtMyMessage.text);
		Assert.Equal("Good luck", PhotonServer.rpcs.Last(r => r.methodName == "SendMessageRPC").parameters[3]);
		Assert.Equal("Good luck", PhotonServer.rpcs.Last(r => r.methodName == "ShowChatMessageRPC").parameters[0]);
		Assert.Equal("Good luck", Box_MyAvater.instance.txtChat.Text);
		Until(() => Sent("/chat/messages").Method == "POST" && !chat.bActive);
		Assert.Equal("table1", Sent("/chat/messages").Fields["room_name"]);
		Assert.Equal("Good luck", Sent("/chat/messages").Fields["message"]);

		// The bar's tabs are one group: Game switches Chat off, so one tap on Chat opens the chat again.
		Switch(Box_BottomBar.instance.btnGame);
		Assert.False(Box_BottomBar.instance.btnChat.IsOn());
		Switch(Box_BottomBar.instance.btnChat);
		Until(() => chat.bActive);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J15_SendAnEmojiAndAGiftAtTheTable()
	{
		// SignIn(10000, 500, "Tester") gives 10000 credits and 500 gems, as J15_BuyAChatPack's 500
		// - 50 = 450 gems bears out.
		SignIn(10000, 500, "Tester");
		Server.Store("/ingame_gifts", new JArray(new JObject { ["_id"] = new JObject { ["$oid"] = "g-rose" }, ["title"] = "Rose", ["credits"] = 100 }));
		SitAtTable();
		// A friend at the table: their avatar as their client's UpdatePlayerInfoRPC leaves it.
		PhotonPlayer friend = PhotonServer.JoinRoom("Friend", "u-friend", new Hashtable { [PhotonEnums.Player.PlayerID] = "p-friend", [PhotonEnums.Player.SlotIndex] = 1 });
		GameObject seat = UnityEngine.Object.Instantiate(PhotonNetwork.PrefabCache["Avater"]);
		seat.GetComponent<PhotonView>().ownerId = friend.ID;
		Avater theirs = seat.GetComponent<Avater>();
		Engine.Step();
		theirs.myPlayer = friend;

		Tap(Box_MyAvater.instance.btnAvater);
		Until(() => Box_Emojis.instance.bActive && Box_Emojis.instance.parentGifts.GetComponentsInChildren<btnGift>().Length == 1);
		// All 32 emojis are listed; tapping the one at index 20 sends ShowEmojiRPC with 20 to the
		// others, and the wait holds until the list hides and this player's emoji reaches full
		// scale.
		Assert.Equal(32, Box_Emojis.instance.parentItems.GetComponentsInChildren<btnEmoji>().Length);
		Tap(Box_Emojis.instance.parentItems.GetComponentsInChildren<btnEmoji>()[20].btnMain);
		PhotonRpc emoji = PhotonServer.rpcs.Last(r => r.methodName == "ShowEmojiRPC");
		Assert.Equal(20, emoji.parameters[0]);
		Assert.Equal(PhotonTargets.Others, emoji.target);
		Until(() => !Box_Emojis.instance.parentItems.gameObject.activeSelf && Box_MyAvater.instance.objEmoji.transform.localScale.x == 1f);

		Tap(Box_MyAvater.instance.btnAvater);
		Until(() => Box_Emojis.instance.bActive);
		// Choosing the gift only asks for a friend to be tapped; tapping the friend's avatar sends
		// SendGiftRPC with the gift's JSON (my_id g-rose) and one gift item appears under
		// ChipsManager.
		Tap(Box_Emojis.instance.parentGifts.GetComponentInChildren<btnGift>(false).btnMain);
		Assert.Equal("ID_TapFriendToSendGift", ToastBox.instance.txtToast.Text);
		PR_Player before = GlobalVariables.Player;
		Tap(theirs.btnAvater);
		Assert.Equal("g-rose", (string)JObject.Parse((string)PhotonServer.rpcs.Last(r => r.methodName == "SendGiftRPC").parameters[2])["my_id"]);
		Assert.Single(ChipsManager.instance.parentItem.GetComponentsInChildren<IngameGiftItem>());
		// GlobalVariables.Player is replaced by a new object once the gift is answered; the name
		// and credits match the signed-in account, and the chosen gift is cleared.
		Until(() => GlobalVariables.Player != before);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		Assert.Equal(10000, GlobalVariables.Player.credits);
		Assert.Equal("g-rose", Sent("/player/send_gift").Fields["ingame_gift_id"]);
		Assert.Equal("p-friend", Sent("/player/send_gift").Fields["receiver_player_ids"]);
		Assert.Null(GlobalVariables.ingameGift);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J15_ClaimAReceivedGift()
	{
		SignIn(10000, 500, "Tester");
		Server.Store("/player/ingame_gifts", new JArray(new JObject { ["_id"] = new JObject { ["$oid"] = "t1" }, ["sender_name"] = "Friend",
			["ingame_gift_id"] = "g-rose", ["ingame_gift"] = new JObject { ["credits"] = 100 } }));
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_MyGifts), typeof(UI_MessageBox), typeof(ToastBox), typeof(BusyIndicatorBox),
			typeof(SpawnManager), typeof(SoundManager));
		Engine.RunFor(1f);
		more.Show();
		Tap(more.btnMyGifts);
		Until(() => Box_MyGifts.instance.bActive && Box_MyGifts.instance.parentItems.GetComponentsInChildren<MyIngameGiftItem>().Length == 1);
		// is_sent=false asks for the gifts this player received.
		Assert.Equal("false", Sent("/player/ingame_gifts").Query["is_sent"]);
		MyIngameGiftItem gift = Box_MyGifts.instance.parentItems.GetComponentInChildren<MyIngameGiftItem>(false);
		Assert.Equal("Friend", gift.txtName.Text);
		// The item shows 50 for a gift whose ingame_gift credits are 100.
		Assert.Equal("50", gift.txtAmount.Text);

		PR_Player before = GlobalVariables.Player;
		// The claimed item hides at once, before the reply replaces the player; the claim carries
		// both the gift id and the transaction id t1.
		Tap(gift.btnClaim);
		Assert.False(gift.gameObject.activeSelf);
		Until(() => GlobalVariables.Player != before);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		Assert.Equal(10000, GlobalVariables.Player.credits);
		Assert.Equal("g-rose", Sent("/player/claim_gift").Fields["ingame_gift_id"]);
		Assert.Equal("t1", Sent("/player/claim_gift").Fields["ingame_gift_transaction_id"]);
	}

	[Fact]
	public void J15_BuyAChatPack()
	{
		SignIn(10000, 500, "Tester");
		// The game configuration as the last sync left it.
		PR_Profile.ConfigGame = new JObject { ["chat_packs"] = new JArray(
			new JObject { ["type"] = "chat_pack_pro", ["gems"] = 50, ["messages"] = new JArray(new JObject { ["message_en"] = "Well played", ["message_mm"] = "Well played" }) },
			new JObject { ["type"] = "chat_pack_extreme", ["gems"] = 1000, ["messages"] = new JArray() }) }.ToString();
		PR_Profile.ConfigIAP = PR_Profile.ConfigGlobalSettings = "{}";
		PR_Profile.ConfigLastUpdateTime = DateTime.UtcNow.ToString();
		Box_ChatPack box = Build<Box_ChatPack>(typeof(MyConfigurationsManager), typeof(Box_ExchangeWithGems), typeof(UI_MessageBox), typeof(ToastBox),
			typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(Localisation), typeof(SoundManager));
		int gems;
		// Waits until the configuration manager lists pro's one phrase; the gems value is not
		// used.
		Until(() => MyConfigurationsManager.instance.GetChatMessagesFromPack("chat_pack_pro", out gems).Count == 1);
		Engine.RunFor(1f);
		box.Show();
		Assert.Equal("50", box.btnBuyPro.txtTitle.Text);
		Assert.Equal("Well played", box.parentPro.GetComponentInChildren<ChatPackItem>(false).txtMessage.Text);
		// Shown again, the box lists each phrase once.
		box.Hide();
		Engine.RunFor(1f);
		box.Show();
		Assert.Single(box.parentPro.GetComponentsInChildren<ChatPackItem>());

		// Extreme costs 1000 gems against 500 held, so the game asks for gems, OK opens the
		// exchange box, and no gems request is sent.
		Tap(box.btnBuyExtreme);
		Assert.Equal("ID_GemsNeeded", Message());
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_ExchangeWithGems.instance.bActive);
		Assert.Null(Sent("/v2/player/gems"));

		// Pro costs 50: gems_to_add is -50, the pack is added as an item, its buy button hides and
		// gems go from 500 to 450.
		Tap(box.btnBuyPro);
		Until(() => Message() == "ID_ChatPackBought");
		Assert.Equal("-50", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal("chat_pack_pro", Sent("/player/items").Fields["item_to_add"]);
		Assert.False(box.btnBuyPro.gameObject.activeSelf);
		Assert.Equal(450, GlobalVariables.Player.gems);
	}

	static Dictionary<string, string> FromFriend(string type, string message)
	{
		// receiver_player_id is this player's ID, so the message is addressed to the signed-in
		// player; sender is a JSON string of the friend's player.
		return new Dictionary<string, string> { ["application"] = "app_sku", ["type"] = type, ["locale"] = PR_Profile.Locale, ["player_name"] = "Friend",
			["sender_player_id"] = "p-friend", ["sender_user_id"] = "u-friend", ["receiver_player_id"] = PR_Player.ID, ["message"] = message,
			["sender"] = new JObject { ["_id"] = new JObject { ["$oid"] = "p-friend" }, ["name"] = "Friend" }.ToString() };
	}

	[Fact]
	public void J16_AcceptAFriendsInviteAndFollowThemIntoTheirRoom()
	{
		SignIn(name: "Tester");
		// Signed in to Facebook earlier (J2).
		Facebook.Unity.FB.StandInUser = new Facebook.Unity.FBStandInUser { Id = "10001", Name = "Tester" };
		Facebook.Unity.FB.LogInWithReadPermissions(new[] { "public_profile", "email" });
		Engine.LoadScene("Menu");
		Until(() => MainMenuManager.instance != null && MainMenuManager.instance.activeObject is MyMainMenu && PhotonNetwork.connected);
		Engine.RunFor(1f);
		Switch(Box_BottomBar.instance.btnChat);
		Until(() => Box_Chat.instance.bActive && MenuChatManager.instance.chatChannel != null && Sent("/chat/messages") != null);
		Engine.RunFor(0.5f);
		// Opening the lobby chat publishes checkin_online_status on the social channel and sends a
		// push to friends.
		Assert.Contains(ChatServer.messages, m => m.channel == "app_sku_social" && ((Dictionary<string, string>)m.message)["type"] == "checkin_online_status");
		Assert.NotNull(Sent("/push_notification/onesignal/send_to_friends"));

		// An invite_join shows Box_RequestJoin; accepting publishes reply_join with accepted true
		// from this player to p-friend and sets bPlayingWithFriends.
		ChatServer.Publish(PublicChannel, "u-friend", FromFriend("invite_join", "Friend invites you to play"));
		Until(() => Box_RequestJoin.instance.bActive);
		Assert.Equal("Friend invites you to play", Box_RequestJoin.instance.txtDescription.Text);
		Tap(Box_RequestJoin.instance.btnAccept);
		Dictionary<string, string> reply = (Dictionary<string, string>)ChatServer.messages.Last().message;
		Assert.Equal("reply_join", reply["type"]);
		Assert.Equal("true", reply["accepted"]);
		Assert.Equal("p-friend", reply["receiver_player_id"]);
		Assert.Equal(PR_Player.ID, reply["sender_player_id"]);
		Assert.True(GlobalVariables.bPlayingWithFriends);
		Until(() => !Box_RequestJoin.instance.bActive && MainMenuManager.instance.activeObject is MyMainMenu);

		// The friend's room has a started game and room for six players.
		PhotonServer.CreateRoom("FriendsRoom", new RoomOptions { MaxPlayers = 6, CustomRoomProperties = new Hashtable { { PhotonEnums.Room.GameStarted, true } } }, "Friend", "u-friend");
		Dictionary<string, string> follow = FromFriend("join_room", "Friend joined a room");
		follow["room_name"] = "FriendsRoom";
		// A room whose owner lists other players' avatars only is not followed.
		follow["avaters_data"] = new JObject { ["p-friend"] = "{}", ["p-other"] = "{}" }.ToString();
		ChatServer.Publish(PublicChannel, "u-friend", follow);
		Engine.RunFor(1f);
		Assert.Null(PhotonNetwork.room);
		// Once this player's ID is among the avaters_data keys, the game joins FriendsRoom and
		// posts room_info with type join.
		follow["avaters_data"] = new JObject { ["p-friend"] = "{}", [PR_Player.ID] = "{}" }.ToString();
		ChatServer.Publish(PublicChannel, "u-friend", follow);
		Until(() => PhotonNetwork.room != null && Sent("/social/room_info") != null);
		Assert.Equal("FriendsRoom", PhotonNetwork.room.Name);
		Assert.Equal("join", Sent("/social/room_info").Fields["type"]);
		Assert.Equal("FriendsRoom", (string)JObject.Parse(Sent("/social/room_info").Fields["room_info"])["name"]);

		// The friends' round is on: waiting for the next one, the player invites Facebook friends, then leaves.
		Until(() => Box_WaitingNextRound.instance.bActive);
		Tap(Box_WaitingNextRound.instance.btnInviteFriends);
		Until(() => Sent("/v2/player/credits") != null && UI_MessageBox.instance.bActive);
		Assert.Equal("facebook_invite", Sent("/v2/player/credits").Fields["iap_id"]);
		CloseMessage();
		Tap(Box_WaitingNextRound.instance.btnLeaveGame);
		Assert.Equal("ID_DisconnectConfirm", Message());
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => PhotonNetwork.room == null);
	}
}
