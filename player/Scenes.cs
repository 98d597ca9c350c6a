// The game's scenes for the stand-in player. Engine scenes are not shipped, so each builder makes the root
// objects that the code shows live in that scene (../shared/spec/jobs.md §1) and fills their inspector fields
// the way Unity serialises them: a reference to the scene's one object of that type where there is one, else a
// child object holding the component; arrays and lists empty, strings "", [Serializable] classes new.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using AldaRex;

public static class Scenes
{
	// The stand-in game server the game is pointed at (PR_Config's local-host setting).
	public static string ServerUrl = "http://127.0.0.1:8090";

	static readonly Assembly game = typeof(HUDBox).Assembly;
	static readonly List<Component> roots = new List<Component>();
	static Transform canvas;
	// Inspector values a test gives the roots it builds (called for each root before its fields are filled).
	public static Action<Component> Inspect;
	static readonly Dictionary<string, Type> components = game.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
		.GroupBy(t => t.Name).Where(g => g.Count() == 1).ToDictionary(g => g.Key, g => g.First());

	// The scenes the game loads by name, each with the types of its own root objects. "Roulette" is the table
	// that nothing in the code loads (dotnet run --project player -- Roulette).
	static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>
	{
		{ "PreSplash", new[] { typeof(PreSplashMenu) } },
		{ "SplashMenu", new[] { typeof(SplashMenu) } },
		{ "Game", new[] { typeof(HUDMenu), typeof(SummaryMenu), typeof(GameTapTap), typeof(InputManager) } },
		{ "Roulette", new[] { typeof(RouletteHUDMenu), typeof(RouletteWheel), typeof(RouletteBall), typeof(RouletteCameraManager), typeof(Box_RouletteWinner), typeof(Box_RouletteLoser) } },
		{ "Main", new[] { typeof(Velbetix_MainMenu) } },
		{ "UnicodeConverter", new[] { typeof(UnicodeConverter) } },
		{ "NorroVan_Demo", new[] { typeof(TestNorroVan), typeof(NorroVan.NorroVanManager), typeof(IAPItemVelbetix) } },
	};

	// The row each list's inspector holds as its cellViewItem.
	static readonly Dictionary<Type, Type> cells = new Dictionary<Type, Type>
	{
		{ typeof(Box_AllNews), typeof(NewsItem) }, { typeof(Box_LocalNews), typeof(NewsItem) }, { typeof(Box_InternationalNews), typeof(NewsItem) },
		{ typeof(Box_AllGames), typeof(AllGameItem) }, { typeof(Box_PromotedGames), typeof(PromotedGameItem) }, { typeof(Box_Promotions), typeof(PromotionItem) },
		{ typeof(Box_Timeline), typeof(PR_TimelineItem) }, { typeof(Box_FriendsTimeline), typeof(PR_TimelineItem) }, { typeof(Box_Notifications), typeof(NotificationItem) },
		{ typeof(Box_Friends), typeof(FriendItem) }, { typeof(Box_BlockedPlayers), typeof(FriendItem) }, { typeof(Box_SearchPlayers), typeof(FriendItem) },
		{ typeof(Box_FriendRequests), typeof(FriendRequestItem) }, { typeof(Box_Members), typeof(PlayerItem) }, { typeof(Box_FacebookFriends), typeof(FriendItem) },
		{ typeof(Box_CheckClanRequests), typeof(ClanRequestItem) }, { typeof(Box_ClanSearch), typeof(ClanItem) },
		{ typeof(Box_Referral_Players), typeof(ReferralPlayerItem) }, { typeof(Box_Referral_Sales), typeof(ReferralSaleItem) },
	};

	// Managers and boxes that a scene holds as "Menu" does too.
	static readonly Dictionary<string, Type[]> shared = new Dictionary<string, Type[]>
	{
		{ "Game", new[] { typeof(IngameMenuManager), typeof(Box_Shop), typeof(UI_MessageBox), typeof(FadeManager), typeof(Localisation), typeof(SoundManager) } },
		{ "Roulette", new[] { typeof(SpawnManager), typeof(MyConfigurationsManager), typeof(UI_MessageBox), typeof(Box_BottomBar), typeof(Box_Shop), typeof(BusyIndicatorBox), typeof(Localisation), typeof(SoundManager) } },
		{ "NorroVan_Demo", new[] { typeof(BusyIndicatorBox) } },
	};

	public static void Register()
	{
		foreach (KeyValuePair<string, Type[]> scene in scenes)
		{
			Type[] types = shared.ContainsKey(scene.Key) ? scene.Value.Concat(shared[scene.Key]).ToArray() : scene.Value;
			Engine.RegisterScene(scene.Key, () => Build(types));
		}
		Engine.RegisterScene("Menu", () => Build(MenuSceneTypes()));
	}

	// "Menu" holds the main menu manager, its menus, the popup boxes and every manager the code finds by its
	// singleton: all the game's singletons but those of the other scenes, the most derived of each family.
	public static Type[] MenuSceneTypes()
	{
		HashSet<Type> elsewhere = new HashSet<Type>(scenes.Values.SelectMany(t => t));
		List<Type> types = game.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
			&& !elsewhere.Contains(t) && !typeof(PhotonNetworkManager).IsAssignableFrom(t)
			&& (t.GetProperty("instance", BindingFlags.Public | BindingFlags.Static) != null || typeof(Menu).IsAssignableFrom(t))).ToList();
		types.RemoveAll(t => types.Any(o => o != t && t.IsAssignableFrom(o)));
		return types.OrderBy(t => t.Name, StringComparer.Ordinal).ToArray();
	}

	// Builds the root objects of the given types (with PR_Config and an EventSystem) as a scene load does.
	public static void Build(params Type[] types)
	{
		Engine.Build(() =>
		{
			roots.Clear();
			PR_Config config = new GameObject("PR_Config").AddComponent<PR_Config>();
			config.bLocalHost = true;
			config.localHost = ServerUrl;
			roots.Add(config);
			roots.Add(new GameObject("EventSystem").AddComponent<EventSystem>());
			canvas = new GameObject("Canvas").transform;
			GameObject cameraUI = new GameObject("Camera_UI");
			cameraUI.tag = "Camera_UI";
			cameraUI.AddComponent<Camera>();
			foreach (Type t in types)
			{
				GameObject go = new GameObject(t.Name);
				go.AddComponent<CanvasGroup>();
				roots.Add(go.AddComponent(t));
			}
			foreach (Component root in roots.ToArray())
			{
				Inspector(root);
				Inspect?.Invoke(root);
				Wire(root, 0);
			}
		});
	}

	// The inspector values that the code reads and that no rule above can give.
	static void Inspector(Component c)
	{
		SoundManager soundManager = c as SoundManager;
		if (soundManager != null)
		{
			soundManager.gameObject.AddComponent<AudioSource>();
			soundManager.soundClip = Prefab(typeof(PoolObject), 0);
			soundManager.soundClip.AddComponent<AudioSource>();
		}
		PR_SpawnManager spawnManager = c as PR_SpawnManager;
		if (spawnManager != null)
		{
			spawnManager.ChatItemText = new[] { Prefab(typeof(ChatItem_Text), 0).transform, Prefab(typeof(ChatItem_Text), 0).transform };
			spawnManager.ShopItemLarge = Prefab(typeof(ShopItem), 0).transform;
		}
		SpawnManager items = c as SpawnManager;
		if (items != null)
		{
			// Two classes are named btnGift; the gift button of the emoji box is the global one.
			items.btnGift = Prefab(typeof(btnGift), 0).transform;
		}
		Box_MelriviaRegistration melriviaRegistration = c as Box_MelriviaRegistration;
		if (melriviaRegistration != null)
		{
			melriviaRegistration.configMelriviaStates = Data("MelriviaStates");
			// The options the form offers: the states in the order of MelriviaStates, days, months and birth years,
			// each after the "-" that stands for none chosen.
			Wire(melriviaRegistration, 0);
			Options(melriviaRegistration.dropDownState, "Yangon", "Mandalay");
			Options(melriviaRegistration.dropDownDay, Numbers(1, 31));
			Options(melriviaRegistration.dropDownMonth, Numbers(1, 12));
			Options(melriviaRegistration.dropDownYear, Numbers(1940, 2010));
		}
		MenuChatManager chatManager = c as MenuChatManager;
		if (chatManager != null)
		{
			chatManager.objChannelPublic = Prefab(typeof(PublicChatChannel), 0);
			chatManager.objChannelSocial = Prefab(typeof(SocialChatChannel), 0);
		}
		Box_IngameChat ingameChat = c as Box_IngameChat;
		if (ingameChat != null)
		{
			ingameChat.photonView = ingameChat.gameObject.AddComponent<PhotonView>();
		}
		Box_Emojis emojis = c as Box_Emojis;
		if (emojis != null)
		{
			emojis.emojis = Art<Sprite>(typeof(Emoji));
		}
		EmojiManager emojiManager = c as EmojiManager;
		if (emojiManager != null)
		{
			emojiManager.animEmojis = Art<AnimationClip>(typeof(Emoji));
		}
		IconManager iconManager = c as IconManager;
		if (iconManager != null)
		{
			iconManager.ClanLogos = Art<Sprite>(typeof(ClanLogoType));
		}
		Box_ChooseClanLogo chooseClanLogo = c as Box_ChooseClanLogo;
		if (chooseClanLogo != null)
		{
			// The 26 letter logos, then the 10 of pack 01.
			chooseClanLogo.defaultLogos = Art<Sprite>(typeof(ClanLogoType)).Take(26).ToArray();
			chooseClanLogo.logoPack01 = Art<Sprite>(typeof(ClanLogoType)).Skip(26).ToArray();
		}
		Box_CreateClan createClan = c as Box_CreateClan;
		if (createClan != null)
		{
			// The logo the box shows until another is chosen.
			Wire(createClan, 0);
			createClan.imgIcon.sprite = Art<Sprite>(typeof(ClanLogoType))[0];
		}
		Box_BuyCodes buyCodes = c as Box_BuyCodes;
		if (buyCodes != null)
		{
			buyCodes.providerItem = Prefab(typeof(ProviderItem), 0);
		}
		GameItem gameItem = c as GameItem;
		if (gameItem != null)
		{
			gameItem.gameObject.AddComponent<UI_Button>();
		}
		Box_DonateToClan donateToClan = c as Box_DonateToClan;
		if (donateToClan != null)
		{
			Wire(donateToClan, 0);
			donateToClan.inputFieldCredits.text = donateToClan.inputFieldGems.text = "0";
		}
		Tab_News news = c as Tab_News;
		if (news != null)
		{
			news.objAll = Panel<Box_AllNews>();
			news.objLocal = Panel<Box_LocalNews>();
			news.objInternational = Panel<Box_InternationalNews>();
			news.objCustomise = Panel<Box_CustomiseNews>();
		}
		Tab_Games games = c as Tab_Games;
		if (games != null)
		{
			games.objMyGames = Panel<Box_MyGames>();
			games.objAllGames = Panel<Box_AllGames>();
			games.objPromotedGames = Panel<Box_PromotedGames>();
		}
		Tab_Timelines timelines = c as Tab_Timelines;
		if (timelines != null)
		{
			timelines.objTimeline = Panel<Box_Timeline>();
			timelines.objFriendsTimeline = Panel<Box_FriendsTimeline>();
			timelines.objNotifications = Panel<Box_Notifications>();
		}
		Box_Social social = c as Box_Social;
		if (social != null)
		{
			social.objFriends = Panel<Box_Friends>();
			social.objRequests = Panel<Box_FriendRequests>();
			social.objFacebook = Panel<Box_FacebookFriends>();
		}
		Box_Referrals referrals = c as Box_Referrals;
		if (referrals != null)
		{
			referrals.objPlayers = Panel<Box_Referral_Players>();
			referrals.objTransactions = Panel<Box_Referral_Sales>();
			referrals.objClaims = Panel<Box_Referral_Claims>();
		}
		RouletteHUDMenu roulette = c as RouletteHUDMenu;
		if (roulette != null)
		{
			roulette.bHideAtStart = false;
			// The table's betting spots: each number, then the outside bets, named by what they cover.
			for (int n = 0; n <= 36; n++)
			{
				Spot(roulette, n.ToString(), RouletteBetType.Straight);
			}
			foreach (RouletteBetType type in Enum.GetValues(typeof(RouletteBetType)))
			{
				if (type >= RouletteBetType.TwoToOne01)
				{
					Spot(roulette, type.ToString(), type);
				}
			}
		}
		Box_BottomBar bottomBar = c as Box_BottomBar;
		if (bottomBar != null)
		{
			// The five tabs are one toggle group, as a tab bar is: switching one on switches the others off.
			Wire(bottomBar, 0);
			UnityEngine.UI.ToggleGroup tabs = bottomBar.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
			foreach (UI_ToggleButton tab in new[] { bottomBar.btnDailyQuests, bottomBar.btnChat, bottomBar.btnGame, bottomBar.btnStore, bottomBar.btnOthers })
			{
				tab.SetToggleGroup(tabs);
			}
		}
		IAPItemVelbetix iapItem = c as IAPItemVelbetix;
		if (iapItem != null)
		{
			// The demo's regular item (TestNorroVan adds it to the store first).
			iapItem.iapItemID = "YOUR_IAP_ITEM_ID_01";
		}
		Box_DailyLoginBonus dailyLoginBonus = c as Box_DailyLoginBonus;
		if (dailyLoginBonus != null)
		{
			dailyLoginBonus.configDailyLoginBonus = Data("DailyLoginBonus");
		}
		PhotonRoomInfoManager photonRoomInfoManager = c as PhotonRoomInfoManager;
		if (photonRoomInfoManager != null)
		{
			// The table's game scripts, off until a room opens, and the avatar prefab they spawn by name.
			GameObject scripts = Child(photonRoomInfoManager, "CardGameScripts").gameObject;
			scripts.SetActive(false);
			scripts.AddComponent<PhotonView>();
			Wire(scripts.AddComponent<PhotonGameManager>(), 1);
			photonRoomInfoManager.objCardGameScripts = scripts;
			PhotonNetwork.PrefabCache["Avater"] = Prefab(typeof(Avater), 0);
			PhotonNetwork.PrefabCache["Avater"].AddComponent<PhotonView>();
		}
		AnimalsBetManager animalsBetManager = c as AnimalsBetManager;
		if (animalsBetManager != null)
		{
			animalsBetManager.animalBets = new int[6];
		}
		MyMainMenu mainMenu = c as MyMainMenu;
		if (mainMenu != null)
		{
			mainMenu.bHideAtStart = false;
			mainMenu.bActive = true;
			// The header (name, coins, gems) is the main menu's: it refreshes as the menu shows again.
			Root<PlayerInfoSetter>()?.transform.SetParent(mainMenu.transform, false);
		}
		IngameMenuManager ingameMenuManager = c as IngameMenuManager;
		if (ingameMenuManager != null)
		{
			ingameMenuManager.objHUDMenu = Root<HUDMenu>();
			ingameMenuManager.objSummaryMenu = Root<SummaryMenu>();
		}
		MainMenuManager mainMenuManager = c as MainMenuManager;
		if (mainMenuManager != null)
		{
			// The scene opens on the main menu (curMenuType MainMenu); the login menu replaces it.
			mainMenuManager.activeObject = Root<MyMainMenu>();
			mainMenuManager.objMainMenu = Root<MyMainMenu>();
			mainMenuManager.objLoginMenu = Root<LoginMenu>();
			mainMenuManager.objLoginWithOthersMenu = Root<Menu_LoginWithOthers>();
			mainMenuManager.objRegisterMenu = Root<RegistrationMenu>();
			mainMenuManager.objMenuBank = Root<Menu_Bank>();
			mainMenuManager.objMenuGameSelections = Root<GameSelectionMenu>();
			mainMenuManager.objSocialRoomsMenu = Root<Menu_SocialRooms>();
			mainMenuManager.objTournamentMenu = Root<TournamentMenu>();
			mainMenuManager.objLeaderboardsMenu = Root<LeaderboardsMenu>();
			mainMenuManager.objAuctionsMenu = Root<Menu_Auctions>();
			mainMenuManager.objAuctionDetailsMenu = Root<Menu_AuctionDetails>();
			mainMenuManager.objIngameHUDMenu = Root<InGameHUDMenu>();
			mainMenuManager.objAvatersMenu = Root<Menu_Avaters>();
			mainMenuManager.objAvaterDetailsMenu = Root<Menu_AvaterDetails>();
			mainMenuManager.objPrivateRoomsMenu = Root<Menu_PrivateRooms>();
			mainMenuManager.objMyProfileMenu = Root<ProfileMenu>();
		}
	}

	// A panel that its tab or box shows by activating it: hidden until then.
	static GameObject Panel<T>() where T : Component
	{
		T panel = Root<T>();
		if (panel == null)
		{
			return null;
		}
		panel.gameObject.SetActive(false);
		return panel.gameObject;
	}

	// Blank placeholders named after the values of an enum (but Max): the art the scene holds for each.
	static T[] Art<T>(Type values) where T : UnityEngine.Object
	{
		return Enum.GetNames(values).Where(n => n != "Max").Select(n => (T)Resources.Load(n, typeof(T))).ToArray();
	}

	static void Options(UI_Dropdown dropdown, params string[] options)
	{
		dropdown.GetComponent<UnityEngine.UI.Dropdown>().AddOptions(new[] { "-" }.Concat(options).ToList());
	}

	static string[] Numbers(int first, int last)
	{
		return Enumerable.Range(first, last - first + 1).Select(n => n.ToString()).ToArray();
	}

	// A betting spot of the roulette table.
	static void Spot(RouletteHUDMenu table, string id, RouletteBetType type)
	{
		RouletteBetButton spot = Child(table, "Bet " + id).gameObject.AddComponent<RouletteBetButton>();
		spot.ButtonID = id;
		spot.betTypes = new[] { type };
		Wire(spot, 1);
	}

	public static T Root<T>() where T : Component
	{
		return roots.OfType<T>().FirstOrDefault();
	}

	// A data file shipped beside the player (player/data), as the scene would hold it in a TextAsset.
	public static TextAsset Data(string name)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "data", name + ".json");
		return new TextAsset(File.ReadAllText(path)) { name = name };
	}

	// Fills the game's serialised fields of a component that nothing has set.
	public static void Wire(Component c, int depth)
	{
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
				{
					Fill(c, f, depth);
				}
			}
		}
	}

	static void Fill(Component c, FieldInfo f, int depth)
	{
		Type ft = f.FieldType;
		object value = f.GetValue(c);
		if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null)
		{
			return;
		}
		if (ft == typeof(string))
		{
			f.SetValue(c, string.Empty);
		}
		else if (f.Name == "cellViewItem" && cells.ContainsKey(c.GetType()))
		{
			f.SetValue(c, Prefab(cells[c.GetType()], depth).GetComponent(cells[c.GetType()]));
		}
		else if (ft.IsArray)
		{
			// Lists of scene objects or art hold the six entries that the code indexes at most.
			Type et = ft.GetElementType();
			Array array = Array.CreateInstance(et, typeof(UnityEngine.Object).IsAssignableFrom(et) && !et.IsAbstract && et != typeof(TextAsset) ? 6 : 0);
			for (int i = 0; i < array.Length; i++)
			{
				array.SetValue(Element(c, f.Name + i, et, depth), i);
			}
			f.SetValue(c, array);
		}
		else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
		{
			f.SetValue(c, Activator.CreateInstance(ft));
		}
		else if ((ft == typeof(Transform) || ft == typeof(RectTransform)) && f.Name.EndsWith("Parent", StringComparison.OrdinalIgnoreCase))
		{
			f.SetValue(c, canvas);
		}
		else if ((ft == typeof(Transform) || ft == typeof(GameObject)) && components.ContainsKey(f.Name))
		{
			// A prefab field named after the item class it spawns (SpawnManager's).
			Transform prefab = Prefab(components[f.Name], depth).transform;
			f.SetValue(c, ft == typeof(GameObject) ? (object)prefab.gameObject : prefab);
		}
		else if (typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform) && ft != typeof(RectTransform))
		{
			Component[] matches = roots.Where(r => ft.IsInstanceOfType(r)).ToArray();
			if (matches.Length == 1)
			{
				f.SetValue(c, matches[0]);
			}
			else if (matches.Length == 0)
			{
				f.SetValue(c, Element(c, f.Name, ft, depth));
			}
		}
		else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft != typeof(TextAsset))
		{
			f.SetValue(c, Element(c, f.Name, ft, depth));
		}
		else if (ft.IsClass && ft.Assembly == game && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
		{
			f.SetValue(c, Activator.CreateInstance(ft));
		}
	}

	// A scene object under the component's object holding a component of the field's type (wired in turn), or
	// for art a blank placeholder, as missing art is.
	static object Element(Component parent, string name, Type type, int depth)
	{
		if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
		{
			return type.IsAbstract ? null : Resources.Load(name, type);
		}
		if (depth >= 3 || type.IsAbstract || type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Behaviour)
			|| typeof(HUDBox).IsAssignableFrom(type) || typeof(Menu).IsAssignableFrom(type) || typeof(MenuManager).IsAssignableFrom(type))
		{
			return null;
		}
		GameObject child = Child(parent, name).gameObject;
		if (type == typeof(GameObject))
		{
			return child;
		}
		if (type.Assembly == game)
		{
			child.AddComponent<CanvasGroup>();
		}
		if (typeof(Photon.MonoBehaviour).IsAssignableFrom(type))
		{
			child.AddComponent<PhotonView>();
		}
		Component added = child.GetComponent(type) ?? child.AddComponent(type);
		Wire(added, depth + 1);
		return added;
	}

	// A prefab asset holding the component, wired.
	public static GameObject Prefab(Type type, int depth)
	{
		GameObject prefab = Engine.Prefab(type.Name);
		if (type.Assembly == game)
		{
			prefab.AddComponent<CanvasGroup>();
		}
		Component item = prefab.GetComponent(type) ?? prefab.AddComponent(type);
		Inspector(item);
		Wire(item, depth + 1);
		return prefab;
	}

	static Transform Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.transform;
	}
}
