/*
 * Runs the start scene on a fresh host, checks the defaults it saves and the screen-sleep setting,
 * then checks that it loads "Menu" after about 1.5 seconds while the manager object survives.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndMenuTests
{
	public StartAndMenuTests() => Scene.Fresh("start");

	[Fact]
	public void StartScene_SeedsDefaults_KeepsScreenAwake_LoadsMenuAfterOneAndAHalfSeconds()
	{
		GameObject manager = Scene.Manager(), start = StartScene.Premenu();
		start.SetActive(true);
		Assert.Equal(1, PlayerPrefs.GetInt(Menupage.Totallevelsunlocked));
		Assert.Equal(1000, PlayerPrefs.GetInt(Menupage.Totalcashavailable));
		Assert.Equal("1000000000", PlayerPrefs.GetString(Menupage.Totalupgradeunlocked));
		Assert.Equal(-1, Screen.sleepTimeout);
		// At 1.48 s the scene is still "start"; 0.04 s more crosses 1.5 s.
		Host.Run(1.48f);
		Assert.Equal("start", Application.loadedLevelName);
		Host.Run(0.04f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(manager);
		Assert.False(start);
		Assert.Empty(Host.Exceptions);
	}
}
