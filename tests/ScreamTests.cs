using System.Linq;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreamTests
{
	public ScreamTests() { Host.Fresh(); }

	//---------------------------------------------------------------------------------------------------------
	// The run scene with what Scream mode adds to it

	/// <summary>The run scene plus Permit, the Scream microphone source, the mode menu, the move tutorial in the
	/// game menu (its sensitivity slider from 0 to 2), the knockout and game-over parts and a damage zone at 20; then Scream is picked on Android with
	/// RECORD_AUDIO granted and the run started.</summary>
	private static void StartScreamRun()
	{
		RunScene.Build();
		new GameObject("Permit").AddComponent<Permit>();
		new GameObject("Scream", typeof(AudioSource), typeof(Scream));
		GameObject mode = EngineHost.Prefab("ModeMenu", null, typeof(RectTransform), typeof(TweenCollection), typeof(ModeMenu));
		UnityEventTools.AddPersistentListener(mode.GetComponent<TweenCollection>().OutEvent, mode.GetComponent<TweenCollection>().Deactivate);
		Host.Set(RunScene.Canvas, "PfbModeMenu", mode.GetComponent<ModeMenu>());
		GameObject game = ((GameMenu)Host.Get(RunScene.Canvas, "PfbGameMenu")).gameObject;
		Host.Set(game.GetComponentInChildren<Slider>(), "MaxValue", 2f);
		RunScene.Child(game, "ImgTute", typeof(RectTransform), typeof(Image), typeof(AudioSource), typeof(TutorialMove));
		RunScene.AddGameOver();
		GameObject damage = RunScene.Child(RunScene.StartAreaPrefab, "Damage", typeof(BoxCollider));
		damage.GetComponent<BoxCollider>().isTrigger = true;
		damage.transform.position = new Vector3(20f, 0.5f, 0f);
		damage.AddComponent<DamageTrigger>().Indestructible = true;

		Application.platform = RuntimePlatform.Android;
		NoodlePermissionGranter.ArmGrant(true);
		RunScene.Canvas.GetComponentInChildren<MainMenu>().ClkMode();
		EngineHost.Frame();
		RunScene.Canvas.GetComponentInChildren<ModeMenu>().ClkScream();
		EngineHost.Frames(2);
		Assert.Equal(GameMode.Scream, Settings.Mode);
		RunScene.Start();
	}

	/// <summary>Sets the microphone level, lets Scream read it, then returns the distance run in the next second.</summary>
	private static float RunOneSecond(float level)
	{
		Microphone.Level = level;
		RunScene.Run(10, 1f / 30f);
		float x = RunScene.Player.transform.position.x;
		RunScene.Run(30, 1f / 30f);
		return RunScene.Player.transform.position.x - x;
	}

	private static ModalMsgMenu Tutorial()
	{
		return RunScene.Canvas.GetComponentsInChildren<ModalMsgMenu>().SingleOrDefault(m => m.Id == ModalMsgId.TuteMove);
	}

	//---------------------------------------------------------------------------------------------------------
	// The job

	[Fact]
	public void TheMicrophoneLevelDrivesTheRunOnceTheTutorialIsReadAndGameOverStopsIt()
	{
		StartScreamRun();
		Assert.True(Scream.IsRecording);
		Assert.True(Microphone.IsRecording(null));
		Assert.Equal("Scream into the microphone to run!", Tutorial().GetComponentsInChildren<Text>().Last().text);
		RunScene.Run(60, 1f / 30f);
		Assert.Equal(0f, RunOneSecond(0.2f));

		Tutorial().Deactivate();
		Assert.Equal(0f, RunOneSecond(0f));
		Assert.False(RunScene.Player.GetComponent<Animator>().GetBool(Animator.StringToHash("Running")));
		Assert.Equal(PlayerMovement.RunSpeedSlow, RunOneSecond(0.03f), 1);
		Assert.Equal(PlayerMovement.RunSpeedNorm, RunOneSecond(0.2f), 1);
		Assert.Equal(1, PlayerPrefs.GetInt(KeyGame.TuteMoveSc));

		bool over = false;
		EventManager.OnGameOver += () => over = true;
		for (int i = 0; i < 1000 && !over; i++) { RunScene.Run(1, 1f / 30f); }
		Assert.True(over);
		Assert.False(Scream.IsRecording);
		Assert.False(Microphone.IsRecording(null));
		Assert.NotNull(RunScene.Canvas.GetComponentInChildren<GameOverMenu>());
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// The rules the job rests on

	[Theory]
	[InlineData(0.25f, 0.03f, 0f)]
	[InlineData(2f, 0.03f, PlayerMovement.RunSpeedNorm)]
	public void TheInGameSliderScalesTheMicrophoneLevel(float slider, float level, float speed)
	{
		PlayerPrefs.SetInt(KeyGame.TuteMoveSc, 1);
		StartScreamRun();
		RunScene.Run(60, 1f / 30f);
		GameMenu menu = RunScene.Canvas.GetComponentInChildren<GameMenu>();
		menu.GetComponentInChildren<Slider>().value = slider;
		menu.ClkScream();

		Assert.Equal(speed, RunOneSecond(level), 1);
		Assert.Empty(EngineHost.Exceptions);
	}
}
