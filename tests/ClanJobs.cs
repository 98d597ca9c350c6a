using System;
using System.Linq;
using AldaRex;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class ClanJobs : GameTest
{
	// The signed-in player as the server answers it, with that clan_id (empty: in no clan).
	static JObject Player(string clanId)
	{
		// Parsing gives a fresh object on each call, so setting clan_id never changes the saved
		// profile, while the name and other fields stay as signed in.
		JObject player = JObject.Parse(PR_Profile.Player);
		player["clan_id"] = clanId;
		return player;
	}

	static JObject Clan(string id, string name, string ownerId, int members)
	{
		// The id is nested as {"$oid": id}, and members holds "p0" to "p(n-1)", so with members 2
		// the panel shows "2"; an owner id equal to PR_Player.ID makes the player the owner.
		return new JObject { ["_id"] = new JObject { ["$oid"] = id }, ["name"] = name, ["logo_type"] = "icon_clan_c",
			["owner_player_id"] = ownerId, ["owner_name"] = "Owner", ["credits"] = 500, ["gems"] = 5, ["active"] = true,
			["members"] = new JArray(Enumerable.Range(0, members).Select(i => "p" + i)) };
	}

	/// <summary>
	/// Hides the base class's Message with a direct read of the message box's description text.
	/// </summary>
	static new string Message()
	{
		return UI_MessageBox.instance.txtDescription.Text;
	}

	// Taps a toggle button on or off, then lets the click lock pass.
	static void Switch(UI_ToggleButton toggle, bool on)
	{
		toggle.GetComponent<Toggle>().isOn = on;
		Engine.RunFor(0.3f);
	}

	[Fact]
	public void J17_CreateAClanWithAChosenLogo()
	{
		SignIn();
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_CreateClan), typeof(Box_ChooseClanLogo), typeof(Box_MyClan), typeof(UI_MessageBox),
			typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(IconManager), typeof(SoundManager));
		Engine.RunFor(1f);
		more.Show();
		Tap(more.btnMyClan);
		Box_CreateClan box = Box_CreateClan.instance;
		Until(() => box.bActive);

		Tap(box.btnCreate);
		// The empty-name warning is checked with no wait, so it must appear within the tap itself.
		Assert.Equal("ID_NeedToTypeClanName", Message());
		CloseMessage();

		Tap(box.btnChooseLogo);
		Until(() => Box_ChooseClanLogo.instance.bActive);
		// The tenth button (index 9) gives "icon_clan_j", the tenth letter, as checked below; with
		// no logo chosen the game sends "icon_clan_a".
		Tap(Box_ChooseClanLogo.instance.parentItems.GetComponentsInChildren<ClanLogoButton>()[9].btnClanLogo);
		Until(() => box.bActive && !Box_ChooseClanLogo.instance.bActive);
		box.inputFieldName.text = "Dragons";
		// The create reply puts the player in clan1, and the stored clan names this player as
		// owner, so the panel can show it.
		Server.SetReply("/player/clans", Player("clan1"));
		Server.Store("/player/clan/info", Clan("clan1", "Dragons", PR_Player.ID, 1));
		Tap(box.btnCreate);

		// Waiting on the name as well ensures the clan record has been shown, not just the panel
		// opened.
		Until(() => Box_MyClan.instance.bActive && Box_MyClan.instance.txtName.Text == "Dragons");
		Request sent = Sent("/player/clans");
		Assert.Equal("Dragons", sent.Fields["name"]);
		Assert.Equal("icon_clan_j", sent.Fields["logo_type"]);
		Assert.Equal("ID_ClanCreated", Message());
		Assert.Equal("clan1", GlobalVariables.Player.clan_id);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J17_BuyLogoPack01WithGems()
	{
		// With 500 gems and a pack price of 100, buying sends gems_to_add "-100" and leaves 400.
		SignIn(gems: 500);
		// The pack's price, as the scene's inspector would set it.
		Scenes.Inspect = c => { if (c is Box_ChooseClanLogo) ((Box_ChooseClanLogo)c).packPrice = 100; };
		Box_ChooseClanLogo box = Build<Box_ChooseClanLogo>(typeof(Box_CreateClan), typeof(UI_MessageBox), typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(SoundManager));
		Engine.Step();
		box.Show();
		// Turning on pack 01 shows the buy button and the pack's 10 logos.
		Switch(box.togglePack01, true);
		Assert.True(box.objBuyPack.activeSelf);
		Assert.Equal(10, box.parentItems.GetComponentsInChildren<ClanLogoButton>().Length);

		Tap(box.btnBuyPack);

		Until(() => UI_MessageBox.instance.bActive);
		Assert.Equal("-100", Sent("/v2/player/gems").Fields["gems_to_add"]);
		Assert.Equal("pack_01", Sent("/player/items").Fields["item_to_add"]);
		Assert.Equal("ID_ChatPackBought", Message());
		Assert.Equal(400, GlobalVariables.Player.gems);
		Assert.False(box.objBuyPack.activeSelf);
		// Opened again, the bought pack is not offered for sale.
		Switch(box.togglePack01, false);
		Switch(box.togglePack01, true);
		Assert.False(box.objBuyPack.activeSelf);
	}

	[Fact]
	public void J18_FindAndJoinAClan()
	{
		SignIn();
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_ClanSearch), typeof(UI_MessageBox), typeof(BusyIndicatorBox), typeof(IconManager), typeof(SoundManager));
		// The full list holds two clans and a search finds one, so the item count tells which list
		// is shown.
		Server.Store("/player/clans", new JArray(Clan("clan1", "Dragons", "p0", 3), Clan("clan2", "Tigers & Co", "p1", 2)));
		Server.Store("/player/clan/find", new JArray(Clan("clan2", "Tigers & Co", "p1", 2)));
		Engine.RunFor(1f);
		more.Show();
		Tap(more.btnClans);
		Box_ClanSearch box = Box_ClanSearch.instance;
		Until(() => box.scroller.GetComponentsInChildren<ClanItem>().Length == 2);

		box.inputFieldSearch.text = "Tigers & Co";
		Tap(box.btnSearch);
		Until(() => box.scroller.GetComponentsInChildren<ClanItem>().Length == 1);
		// The name contains "&", and reading it back whole from the query shows it was escaped
		// rather than splitting the query.
		Assert.Equal("Tigers & Co", Sent("/player/clan/find").Query["name"]);
		ClanItem item = box.scroller.GetComponentInChildren<ClanItem>(false);
		Assert.Equal("Tigers & Co", item.txtName.Text);
		// The member count comes from the two entries in the clan's members array.
		Assert.Equal("2", item.txtMembers.Text);

		Tap(item.btnJoin);
		Until(() => UI_MessageBox.instance.bActive);
		Assert.Equal("clan2", Sent("/player/clan/join").Fields["clan_id"]);
		Assert.Equal("ID_ClanJoinSuccessful", Message());
	}

	// The signed-in player in clan1, and the clan's panel with its boxes as the scene holds them.
	static Box_MyClan BuildMyClan(string ownerId, params Type[] others)
	{
		// The clan is embedded in the player record and also stored on the server, so the saved
		// profile and the fetched clan agree.
		JObject player = Player("clan1");
		player["clan"] = Clan("clan1", "Dragons", ownerId, 2);
		PR_Profile.Player = player.ToString();
		// Reset after the profile is written, so GlobalVariables holds the player already in
		// clan1.
		GlobalVariables.Player = PR_Player.Player;
		Server.Store("/player/clan/info", player["clan"]);
		// The extra types are appended to the boxes every clan test needs.
		Box_MoreProfile more = Build<Box_MoreProfile>(new[] { typeof(Box_MyClan), typeof(Box_Members), typeof(Box_CheckClanRequests), typeof(Box_DonateToClan), typeof(Box_ClanChat), typeof(Box_CreateClan),
			typeof(UI_MessageBox), typeof(BusyIndicatorBox), typeof(IconManager), typeof(SoundManager) }.Concat(others).ToArray());
		Engine.RunFor(1f);
		more.Show();
		Tap(more.btnMyClan);
		Box_MyClan box = Box_MyClan.instance;
		Until(() => box.bActive && box.txtName.Text == "Dragons");
		return box;
	}

	// Taps a button that asks for confirmation, then OK on the confirmation.
	static string Confirm(UI_Button button)
	{
		Tap(button);
		// The question is read before OK is tapped, so the returned text is the confirmation's,
		// not what follows it.
		string question = Message();
		Tap(UI_MessageBox.instance.btnEnter);
		return question;
	}

	[Fact]
	public void J19_RunMyClanAsItsOwner()
	{
		SignIn();
		// Two members (this player and "Member"), so the members list shows 2 items with "Member"
		// second.
		Server.Store("/player/clan/members", new JArray(Player("clan1"), new JObject { ["name"] = "Member" }));
		Server.Store("/player/clan/requests", new JArray(new JObject { ["sender_name"] = "Asker", ["sender_player_id"] = "p9" }));
		// Owning the clan shows the distribute, destroy and requests buttons and hides leave.
		Box_MyClan box = BuildMyClan(PR_Player.ID);
		Assert.Equal("2", box.txtMembers.Text);
		Assert.True(box.btnDistribute.gameObject.activeSelf && box.btnDestroyClan.gameObject.activeSelf && box.btnRequests.gameObject.activeSelf);
		Assert.False(box.btnLeave.gameObject.activeSelf);

		Tap(box.btnMembers);
		Until(() => Box_Members.instance.scroller.GetComponentsInChildren<PlayerItem>().Length == 2);
		Assert.Equal("Member", Box_Members.instance.scroller.GetComponentsInChildren<PlayerItem>()[1].txtName.text);

		Tap(box.btnRequests);
		Until(() => Box_CheckClanRequests.instance.bActive && Box_CheckClanRequests.instance.scroller.GetComponentInChildren<ClanRequestItem>(false) != null);
		Engine.Step();
		ClanRequestItem request = Box_CheckClanRequests.instance.scroller.GetComponentInChildren<ClanRequestItem>(false);
		Assert.Equal("Asker", request.txtName.text);
		Tap(request.btnAccept);
		Until(() => !request.gameObject.activeSelf);
		Assert.Equal("p9", Sent("/player/clan/respond_request").Fields["sender_player_id"]);
		// Accepting sends respond_status "true" and hides the request item.
		Assert.Equal("true", Sent("/player/clan/respond_request").Fields["respond_status"]);

		Tap(box.btnDistribute);
		Until(() => UI_MessageBox.instance.bActive);
		Assert.Equal("ID_ClanDistributeMessage", Message());
		// After distributing, the player record keeps its credits and name rather than being
		// replaced by an empty one.
		Assert.Equal(10000, GlobalVariables.Player.credits);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		CloseMessage();

		// The destroy reply is the player with an empty clan_id, which clears
		// GlobalVariables.Player.clan_id and opens the create box.
		Server.SetReply("/player/clan/destroy", Player(""));
		Assert.Equal("ID_ClanDestroyConfirm", Confirm(box.btnDestroyClan));
		Until(() => Box_CreateClan.instance.bActive && Message() == "ID_ClanDestroyMessage");
		Assert.NotNull(Sent("/player/clan/destroy"));
		Assert.Equal(string.Empty, GlobalVariables.Player.clan_id);
		CloseMessage();

		// A new clan: the panel shows it, with the owner's buttons.
		Box_CreateClan create = Box_CreateClan.instance;
		create.inputFieldName.text = "Tigers";
		// No logo is chosen this time, so the default "icon_clan_a" is sent.
		Server.SetReply("/player/clans", Player("clan2"));
		Server.Store("/player/clan/info", Clan("clan2", "Tigers", PR_Player.ID, 1));
		Tap(create.btnCreate);
		Until(() => box.bActive && box.txtName.Text == "Tigers" && box.btnDestroyClan.gameObject.activeSelf);
		Assert.Equal("icon_clan_a", Sent("/player/clans").Fields["logo_type"]);
	}

	// Opened while the server cannot be reached, the panel only reports it: OK on the report sends no leave.
	[Fact]
	public void J19_MyClanOutOfReachLeavesNoClan()
	{
		SignIn();
		PR_Profile.Player = Player("clan1").ToString();
		GlobalVariables.Player = PR_Player.Player;
		Server.SetReply("/player/clan/info", "Service Unavailable", 503);
		Box_MoreProfile more = Build<Box_MoreProfile>(typeof(Box_CreateClan), typeof(Box_MyClan), typeof(UI_MessageBox),
			typeof(BusyIndicatorBox), typeof(SpawnManager), typeof(IconManager), typeof(SoundManager));
		Engine.RunFor(1f);
		more.Show();
		Tap(more.btnMyClan);
		Until(() => Box_MyClan.instance.bActive && Message() == "ID_ConnectionError");
		CloseMessage();
		// A further second gives any delayed leave request time to be sent before the checks.
		Engine.RunFor(1f);
		Assert.Null(Sent("/player/clan/leave"));
		Assert.Equal("clan1", GlobalVariables.Player.clan_id);
	}

	[Fact]
	public void J19_DonateToAndLeaveMyClanAsAMember()
	{
		SignIn(10000, 500);
		// Owner "p0" is not this player, so the panel shows the member's buttons.
		Box_MyClan box = BuildMyClan("p0");
		Assert.True(box.btnLeave.gameObject.activeSelf);
		Assert.False(box.btnDistribute.gameObject.activeSelf || box.btnDestroyClan.gameObject.activeSelf || box.btnRequests.gameObject.activeSelf);

		Tap(box.btnDonate);
		Box_DonateToClan donate = Box_DonateToClan.instance;
		Until(() => donate.bActive);
		// Only coins: the gems field keeps its "0".
		donate.sliderCoins.slider.value = 2;
		JObject clan = Clan("clan1", "Dragons", "p0", 2);
		// The clan starts at 500 credits, and 500 plus the 1000 donated gives 1500, which the
		// panel shows once it reloads the clan.
		clan["credits"] = 1500;
		Server.Store("/player/clan/info", clan);
		Tap(donate.btnDonate);
		Until(() => Message() == "ID_ClanDonateSuccessful" && box.txtCredits.Text == "1500");
		Assert.Equal("1000", Sent("/player/clan/donate").Fields["credits"]);
		Assert.Equal("0", Sent("/player/clan/donate").Fields["gems"]);
		// The player's own credits in GlobalVariables still read 10000 after the donation reply.
		Assert.Equal(10000, GlobalVariables.Player.credits);
		Assert.Equal("Tester", GlobalVariables.Player.name);
		CloseMessage();

		// Leaving returns the player with no clan, like destroying.
		Server.SetReply("/player/clan/leave", Player(""));
		Assert.Equal("ID_ClanLeftConfirm", Confirm(box.btnLeave));
		Until(() => Box_CreateClan.instance.bActive && Message() == "ID_ClanLeftMessage");
		Assert.NotNull(Sent("/player/clan/leave"));
		Assert.Equal(string.Empty, GlobalVariables.Player.clan_id);
	}

	[Fact]
	public void J19_ChatInMyClan()
	{
		SignIn();
		// One stored message from another player, so the chat opens with one item shown in
		// txtMessage; the player's own message becomes the second item, in txtMyMessage.
		Server.Store("/player/clan/messages", new JArray(new JObject { ["player_id"] = "p0", ["player_name"] = "Member", ["message"] = "Hello clan" }));
		// Box_ClanMy is added here to check the dashboard panel too.
		Box_MyClan box = BuildMyClan("p0", typeof(Box_ClanMy));
		Tap(box.btnChat);
		Box_ClanChat chat = Box_ClanChat.instance;
		Until(() => chat.bActive && chat.adapterChat.content.childCount == 1);
		Assert.Equal("Dragons", chat.txtTitle.Text);
		Assert.Equal("Hello clan", chat.adapterChat.content.GetComponentInChildren<ChatItem>(false).txtMessage.text);
		chat.inputField.text = "Hi all";
		Tap(chat.btnSubmit);
		// Waiting on the method tells the POST apart from the earlier fetch of the same path.
		Until(() => Sent("/player/clan/messages").Method == "POST");
		Assert.Equal("Hi all", Sent("/player/clan/messages").Fields["message"]);
		Assert.Equal("Hi all", chat.adapterChat.content.GetComponentsInChildren<ChatItem>()[1].txtMyMessage.text);
		Assert.Equal(string.Empty, chat.inputField.text);

		// The clan panel of the dashboard (loaded when it was enabled) sends its typed message as well.
		Box_ClanMy panel = Box_ClanMy.instance;
		// The dashboard panel has loaded the one stored message, and a second cell appears after
		// sending.
		Assert.Single(panel.scroller.GetComponentsInChildren<EnhancedScrollerCellViewItem>());
		panel.InputFieldMessage.text = "From the dashboard";
		Tap(panel.btnSendMessage);
		// The cleared input field marks the send as done.
		Until(() => panel.InputFieldMessage.text == string.Empty);
		Assert.Equal("From the dashboard", Sent("/player/clan/messages").Fields["message"]);
		Assert.Equal(2, panel.scroller.GetComponentsInChildren<EnhancedScrollerCellViewItem>().Length);
	}
}
