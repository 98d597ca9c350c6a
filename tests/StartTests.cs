/*
 * Loads PreSplash, waits until the login menu is active, then checks an authorize request and the
 * Menu scene.
 */
using UnityEngine.StandIn;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstSceneGoesThroughTheSplashToTheLoginMenuWhenNoTokenIsSaved()
	{
		Engine.LoadScene("PreSplash");

		// The null check stops activeObject being read before a MainMenuManager instance exists.
		Until(() => MainMenuManager.instance != null && MainMenuManager.instance.activeObject is LoginMenu);
		Assert.NotNull(Sent("/user/authorize"));
		Assert.Equal("Menu", UnityEngine.Application.loadedLevelName);
	}
}
