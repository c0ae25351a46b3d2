// The start: does the engine's part only. The first scene's LoadingMenu boots the game (Settings.Init), the logo tween
// calls Load, then the Main scene's code-only parts run a few frames and the game quits as Unity does.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		Console.WriteLine(File.Exists(prefs) ? "Saved state read back: " + File.ReadAllText(prefs) : "First run: nothing saved yet.");

		// Loading scene: LoadingMenu.Start runs the whole start-up; the logo tween's event calls Load.
		LoadingMenu loading = new GameObject("LoadingMenu").AddComponent<LoadingMenu>();
		EngineHost.Frames(3);
		loading.Load();
		Console.WriteLine("Scene asked for: " + SceneManager.LastLoaded);
		Console.WriteLine("Mode: " + Settings.Mode + ", language: " + Crystal.Loc.GetLanguage() + ", avatar: " + Avatars.Idx
			+ ", coins: " + Coins.Total + ", challenge: " + Challenge.GetProgress() + ", launches: " + Stats.TotalLaunch);

		// Main scene: the camera, the canvas with its main menu and modal prefabs, and the code-only managers.
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		GameObject mainMenu = EngineHost.Prefab("MainMenu", null, typeof(RectTransform));
		Set(mainMenu.AddComponent<MainMenu>(), "TfmTitle", mainMenu.transform);
		Set(mainMenu.GetComponent<MainMenu>(), "ImgMode", mainMenu.AddComponent<Image>());
		GameObject modeText = EngineHost.Prefab("TxtMode", null, typeof(Text), typeof(Crystal.LocText));
		modeText.transform.SetParent(mainMenu.transform);
		Set(mainMenu.GetComponent<MainMenu>(), "LocMode", modeText.GetComponent<Crystal.LocText>());
		GameObject modal = EngineHost.Prefab("ModalMsgMenu", null, typeof(RectTransform));
		ModalMsgMenu modalMenu = modal.AddComponent<ModalMsgMenu>();
		Set(modalMenu, "TxtTitle", modal.AddComponent<Text>());
		Set(modalMenu, "TxtBody", new GameObject("TxtBody").AddComponent<Text>());
		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform));
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		canvas.AddComponent<CanvasScaler>();
		MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
		Set(mainCanvas, "PfbMainMenu", mainMenu.GetComponent<MainMenu>());
		Set(mainCanvas, "PfbModalMsgMenu", modalMenu);
		canvas.SetActive(true);
		new GameObject("Stats").AddComponent<Stats>();
		new GameObject("Shop").AddComponent<Shop>().tag = "Shop";
		EngineHost.Frames(30);
		foreach (Text t in canvas.GetComponentsInChildren<Text>())
		{
			if (t.text.Length > 0 && t.gameObject != modeText) { Console.WriteLine("On screen: " + t.text); }
		}

		EngineHost.Quit();
		Console.WriteLine("Saved: " + File.ReadAllText(prefs));
	}

	// As the editor's inspector sets a serialized field.
	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}
}
