using AldaRex;

/// <summary>
/// Links the game shares and opens: the store page, the icon shown with share posts and the
/// direct download of the app package.
/// </summary>
public static class Config_Links
{
	public static string Icon_Link = "https://game.example/icon.png";
	public static string DirectLink = "https://game.example/download/app.apk";

	public static string GetStoreLink()
	{
		return "https://play.google.com/store/apps/details?id=" + PR_Config.instance.appSKU;
	}
}
