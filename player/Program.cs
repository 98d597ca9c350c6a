// The start: does the Unity player's part for the game's scripts. It starts the stand-in game server, points
// the game at it, loads the first scene (or the one named), steps the player loop for the given seconds of
// game time and prints what the game logs.
//   dotnet run --project player [-- SCENE [SECONDS]]
using System;
using System.Globalization;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "PreSplash";
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20f;

		GameServer server = new GameServer();
		server.Start();
		Scenes.ServerUrl = server.Url;
		Console.WriteLine("[player] game server stand-in at " + server.Url);

		Scenes.Register();
		string shown = null;
		Engine.FrameTick += () =>
		{
			string now = Application.loadedLevelName + " / " + ActiveMenu();
			if (now != shown)
			{
				shown = now;
				Console.WriteLine("[player] " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s  scene " + now);
			}
		};
		Engine.LoadScene(scene);
		Engine.RunFor(seconds);
		Engine.SendApplicationQuit();
		server.Stop();
		return 0;
	}

	// The menu the user sees: the one a menu manager of the scene has set up, else the scene's own menu.
	public static string ActiveMenu()
	{
		MenuManager manager = UnityEngine.Object.FindObjectsOfType(typeof(MenuManager)).Cast<MenuManager>().FirstOrDefault(m => m.activeObject != null);
		Menu menu = manager != null ? manager.activeObject : UnityEngine.Object.FindObjectOfType(typeof(Menu)) as Menu;
		return menu != null ? menu.GetType().Name : "-";
	}
}
