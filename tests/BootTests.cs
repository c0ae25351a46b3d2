/*
 * Boots the loading menu on saved preferences, then checks that it asks for the Main scene and
 * applies the saved mode and mute flags, with Endless used for an undefined mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from Host.Fresh.
	/// </summary>
	public BootTests() { Host.Fresh(); }

	private static void Boot()
	{
		LoadingMenu loading = new GameObject("LoadingMenu").AddComponent<LoadingMenu>();
		// One frame runs before Load so the new component's start-up callbacks have already run.
		EngineHost.Frame();
		loading.Load();
	}

	[Fact]
	public void LoadingMenuBootsWithTheSavedSettingsAndAsksForMain()
	{
		PlayerPrefs.SetInt("ffc41000", (int)GameMode.Scream);
		PlayerPrefs.SetInt("ffc42000", 1);
		PlayerPrefs.SetInt("ffc42100", 0);
		Boot();
		Assert.Equal("Main", SceneManager.LastLoaded);
		Assert.Equal(GameMode.Scream, Settings.Mode);
		Assert.True(Settings.GetMuteMusic());
		Assert.False(Settings.GetMuteSfx());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnUndefinedSavedModeFallsBackToEndless()
	{
		// 42 is not a defined GameMode value, so it must not come through as the mode.
		PlayerPrefs.SetInt("ffc41000", 42);
		Boot();
		Assert.Equal(GameMode.Endless, Settings.Mode);
	}
}
