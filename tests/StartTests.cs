/*
 * Launches the scene, runs sixty frames, then checks that no error was logged and the splash view
 * shows its Play button.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheSceneStartsAndRunsFramesWithoutAnError()
	{
		Play.Launch();
		Play.Fast(60);
		Play.NoErrors();
		Assert.Equal(0, UIManager.GetInstance().CurrentView());
		Assert.NotNull(Play.Find("PlayButton"));
	}
}
