// Stand-in for Unity's Time, Application, PlayerPrefs, Resources, Debug, scene loading and the coroutine yield types,
// as the Unity Editor behaves in play mode on Linux.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		/// <summary>The frame's scaled delta; fixedDeltaTime while FixedUpdate runs, as in Unity.</summary>
		public static float deltaTime { get { return InFixedStep ? fixedDeltaTime : FrameDelta; } private set { FrameDelta = value; } }
		private static float FrameDelta;
		internal static bool InFixedStep;
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// Unity caps deltaTime at Time.maximumDeltaTime after a long frame; nothing caps it
			// here.
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
			// Advanced by the given step, not read from a real clock as Unity does.
			realtimeSinceStartup += dt;
		}

		internal static void ResetClock()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = fixedTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Application
	{
		public static bool isEditor { get; set; } = true;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		private static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ObstacleRunner");
		/// <summary>Exists whenever it is read, as Unity creates it for the game.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(DataPath); return DataPath; } set { DataPath = value; } }
		/// <summary>The last URL the game opened (no browser here).</summary>
		public static string LastUrl { get; internal set; }
		public static bool QuitRequested { get; internal set; }

		public static void OpenURL(string url) { LastUrl = url; }
		public static void Quit() { QuitRequested = true; }
	}

	/// <summary>Kept in memory; Save writes them to a file in persistentDataPath, read back on first use.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> Prefs;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, JsonElement> Data
		{
			get
			{
				if (Prefs == null)
				{
					Prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return Prefs;
			}
		}

		/// <summary>Forgets what is in memory so the next use reads the file again (a relaunch).</summary>
		public static void Reload() { Prefs = null; }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void SetInt(string key, int value) { Data[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { Data[key] = JsonSerializer.SerializeToElement(value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		/// <summary>
		/// Only this call writes the file; Unity also writes PlayerPrefs to disk when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
	}

	/// <summary>
	/// Loads from the game's Resources folder (data files) or from what the host registered (prefabs);
	/// else a blank placeholder, as for missing art.
	/// </summary>
	public static class Resources
	{
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (EngineHost.Assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) { return asset; }
			asset = FromFile(path, type) ?? Placeholder(path, type);
			if (asset != null) { EngineHost.Assets[path] = asset; }
			return asset;
		}

		/// <summary>
		/// Looks only at assets already held in the asset table (registered by the host or loaded
		/// before) and never reads the Resources folder, unlike Unity, which loads every matching
		/// asset under that path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/') + "/";
			return EngineHost.Assets.Where(kv => (kv.Key == path || kv.Key.StartsWith(prefix)) && kv.Value is T)
				.Select(kv => (T)kv.Value).ToArray();
		}

		/// <summary>
		/// Unloads nothing and is done at once, unlike Unity, which frees assets nothing refers to.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		private static Object FromFile(string path, Type type)
		{
			foreach (string ext in new[] { ".json", ".xml", ".txt", ".bytes" })
			{
				string file = Path.Combine(Root, path + ext);
				if (!File.Exists(file)) { continue; }
				string text = File.ReadAllText(file);
				if (type.IsAssignableFrom(typeof(TextAsset)) && !(ext == ".json" && typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(Object)))
				{
					return new TextAsset(text) { name = Path.GetFileName(path) };
				}
				if (typeof(ScriptableObject).IsAssignableFrom(type) && ext == ".json") { return FromJson(path, text, type); }
			}
			return null;
		}

		// A ScriptableObject asset as JSON: its fields by name; "$type" names the class when the caller asks for a base type.
		private static Object FromJson(string path, string text, Type type)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				JsonElement root = doc.RootElement;
				if (root.TryGetProperty("$type", out JsonElement tn))
				{
					type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(tn.GetString())).First(t => t != null);
				}
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = Path.GetFileName(path);
				foreach (JsonProperty p in root.EnumerateObject())
				{
					FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) { continue; }
					f.SetValue(so, f.FieldType.IsEnum && p.Value.ValueKind == JsonValueKind.String
						? Enum.Parse(f.FieldType, p.Value.GetString())
						: p.Value.Deserialize(f.FieldType, new JsonSerializerOptions { IncludeFields = true }));
				}
				return so;
			}
		}

		private static Object Placeholder(string path, Type type)
		{
			Object blank;
			if (type == typeof(Object) || type == typeof(GameObject)) { blank = EngineHost.Prefab(Path.GetFileName(path)); }
			else if (typeof(Component).IsAssignableFrom(type)) { blank = EngineHost.Prefab(Path.GetFileName(path), null, type).GetComponent(type); }
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) { blank = ScriptableObject.CreateInstance(type == typeof(ScriptableObject) ? typeof(Blank) : type); }
			else if (type.IsAbstract) { return null; }
			else { blank = (Object)Activator.CreateInstance(type, true); }
			blank.name = Path.GetFileName(path);
			return blank;
		}

		private class Blank : ScriptableObject { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
		/// <summary>
		/// Empty body; Unity draws the line in the Scene view for the given duration.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	/// <summary>Public fields and [SerializeField] ones, as Unity serializes them.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Public fields marked [NonSerialized] are still written here, while Unity leaves
				// them out.
				if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) { fields[f.Name] = f.GetValue(obj); }
			}
			return JsonSerializer.Serialize(fields, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Root;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Wait;
		internal float ResumeAt;
		internal int LastFrame;
		internal string MethodName;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Root = routine;
			Stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true here, so a wait on the operation ends at once; in Unity it turns true only
		/// when the load finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>No scenes exist here: loading records the scene asked for.</summary>
	public static class SceneManager
	{
		public static string LastLoaded { get; internal set; }

		public static void LoadScene(string sceneName) { LastLoaded = sceneName; }
		public static void LoadScene(int sceneBuildIndex) { LastLoaded = sceneBuildIndex.ToString(); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return new AsyncOperation();
		}
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex);
			return new AsyncOperation();
		}
	}
}
