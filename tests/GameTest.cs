// Base of the job tests: each test starts as a fresh run of the game would, with the engine stand-in reset,
// the game's static state back to its initial values, PlayerPrefs empty in a folder of its own, and the
// stand-in game server (one for the whole run) emptied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using AldaRex;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected static readonly GameServer Server = StartServer();
	// The game's static fields as a new run starts with them.
	static readonly List<KeyValuePair<FieldInfo, object>> initial = typeof(HUDBox).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition && RunClassConstructor(t))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();

	static bool RunClassConstructor(Type t)
	{
		RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		return true;
	}

	static object Copy(object value)
	{
		if (value is JToken)
		{
			return ((JToken)value).DeepClone();
		}
		if (value is ICloneable && !(value is string))
		{
			return ((ICloneable)value).Clone();
		}
		if (value is ICollection && value.GetType().IsGenericType)
		{
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}

	static GameServer StartServer()
	{
		GameServer server = new GameServer();
		server.Start();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Scenes.ServerUrl = server.Url;
		Scenes.Register();
		return server;
	}

	protected GameTest()
	{
		Engine.Reset();
		Server.Clear();
		Scenes.Inspect = null;
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<FieldInfo, object> f in initial)
		{
			f.Key.SetValue(null, Copy(f.Value));
		}
	}

	// Builds the root objects of these types as their scene holds them (Scenes.Build), and returns the first.
	protected static T Build<T>(params Type[] others) where T : Component
	{
		Scenes.Build(new[] { typeof(T) }.Concat(others).ToArray());
		return Scenes.Root<T>();
	}

	// Taps a button the way the scene wires it (UI_Button → the handler by name), then lets the click lock pass.
	protected static void Tap(UI_Button button)
	{
		button.GetComponent<Button>().onClick.Invoke();
		Engine.RunFor(0.3f);
	}

	// The text of the message box while it shows.
	protected static string Message()
	{
		return UI_MessageBox.instance.bActive ? UI_MessageBox.instance.txtDescription.Text : null;
	}

	// Closes the message box with its OK button, as the user does.
	protected static void CloseMessage()
	{
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => !UI_MessageBox.instance.bActive);
	}

	// Turns a toggle on as a tap does (off first when it is on already, since it ignores a repeated change).
	protected static void Toggle(UI_ToggleButton toggle)
	{
		Toggle t = toggle.GetComponent<Toggle>();
		if (t.isOn)
		{
			t.isOn = false;
			Engine.RunFor(0.3f);
		}
		t.isOn = true;
		Engine.RunFor(0.3f);
	}

	protected static void Until(Func<bool> condition, float seconds = 30f)
	{
		Assert.True(Engine.RunUntil(condition, seconds), "the game did not get there in " + seconds + " s of game time");
	}

	// Signs a player in as a log-in leaves the game: the account registered on the stand-in server, the user,
	// player and token stored in PR_Profile as PR_User's authenticate callback stores them, and the server's
	// player of that account holding the coins and gems given.
	protected static PR_Player SignIn(long credits = 10000, long gems = 500, string name = "Tester")
	{
		string reply;
		using (HttpClient http = new HttpClient())
		{
			reply = http.PostAsync(Server.Url + "/user/register", new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "name", name }, { "username", name.ToLowerInvariant() }, { "email", name.ToLowerInvariant() + "@example.com" }, { "password", "secret1" } }))
				.Result.Content.ReadAsStringAsync().Result;
		}
		JObject answer = JObject.Parse(reply);
		JObject player = (JObject)answer["player"];
		player["credits"] = credits;
		player["gems"] = gems;
		PR_Profile.Player = player.ToString();
		PR_Profile.AccessToken = (string)answer["token"]["token"];
		JObject user = (JObject)answer["user"];
		user["player_id"] = PR_Player.ID;
		PR_Profile.User = user.ToString();
		GlobalVariables.Player = PR_Player.Player;
		GlobalVariables.User = PR_User.User;
		Server.StorePlayer(PR_Profile.AccessToken, player);
		return GlobalVariables.Player;
	}

	protected static Request Sent(string path)
	{
		return Server.Requests.LastOrDefault(r => r.Path.TrimEnd('/').EndsWith(path));
	}
}
