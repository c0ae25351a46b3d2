/*
 * Maps resource enums to paths under a Resources folder and checks that an enum value is not None.
 * Preload keeps loaded chunk and obstacle prefabs in Cache so they stay referenced. Unload drops
 * those references before asking Unity to free unused assets.
 */
using System.Collections.Generic;
using Crystal;
using UnityEngine;

public static class ResourceNames
{
	/// <summary>
	/// These are editor asset paths, while the Get methods return paths relative to a Resources
	/// folder for Resources.Load.
	/// </summary>
	public const string ChunksFolder = "Assets/Obstacles/Resources/Chunks/";
	public const string ObstaclesFolder = "Assets/Obstacles/Resources/Obstacles/";
	public const string PickupsFolder = "Assets/Obstacles/Resources/Pickups/";
	public const string PropsFolder = "Assets/Obstacles/Resources/Props/";

	private static List<GameObject> Cache = new List<GameObject>();
	
	// For avatars:
	public static string GetAudio(AvatarRsc rsc)      { return "Avatars/AudioPacks/" + rsc.ToString(); }
	public static string GetDef(AvatarRsc rsc)        { return "Avatars/Definitions/" + rsc.ToString(); }
	public static string GetModel(AvatarRsc rsc)      { return "Avatars/Models/" + rsc.ToString(); }

	public static string Get(ChunkRsc rsc)      { return "Chunks/" + rsc.ToString(); }
	public static string Get(ControllerRsc rsc) { return "Avatars/Controllers/" + rsc.ToString(); }
	public static string Get(ObstacleRsc rsc)   { return "Obstacles/" + rsc.ToString(); }
	public static string Get(PickupRsc rsc)     { return "Pickups/" + rsc.ToString(); }
	public static string Get(PropRsc rsc)       { return "Props/" + rsc.ToString(); }
	
	// Validity:
	public static bool IsValid(ChunkRsc rsc, GameObject obj = null)      { bool v = false; if (rsc == ChunkRsc.None)      { LogError(rsc.ToString(), obj); } else { v = true; } return v; }
	public static bool IsValid(ControllerRsc rsc, GameObject obj = null) { bool v = false; if (rsc == ControllerRsc.None) { LogError(rsc.ToString(), obj); } else { v = true; } return v; }
	public static bool IsValid(ObstacleRsc rsc, GameObject obj = null)   { bool v = false; if (rsc == ObstacleRsc.None)   { LogError(rsc.ToString(), obj); } else { v = true; } return v; }
	public static bool IsValid(PickupRsc rsc, GameObject obj = null)     { bool v = false; if (rsc == PickupRsc.None)     { LogError(rsc.ToString(), obj); } else { v = true; } return v; }
	public static bool IsValid(PropRsc rsc, GameObject obj = null)       { bool v = false; if (rsc == PropRsc.None)       { LogError(rsc.ToString(), obj); } else { v = true; } return v; }

	private static void LogError(string rsc, GameObject obj = null)
	{
		LogWrap.LogErrorFormat("Invalid resource ID {0}{1}", rsc, obj != null ? " on " + Util.HierarchyPath(obj) : string.Empty);
	}
	
	/// <summary>
	/// For each chunk and obstacle enum value, loads the base prefab and then the themed one. For
	/// value V and theme T those are "Obstacles/V" and "Obstacles/VT". A path that does not load
	/// adds a null entry.
	/// </summary>
	public static void Preload(ThemeRsc theme)
	{
		// Clearing first means a second Preload with another theme replaces the earlier set
		// instead of adding to it.
		Cache.Clear();
		foreach (ChunkRsc i in System.Enum.GetValues(typeof(ChunkRsc)))
		{
			Cache.Add(Resources.Load<GameObject>(Get(i)));
			Cache.Add(Resources.Load<GameObject>(Get(i) + theme.ToString()));
		}
		
		foreach (ObstacleRsc i in System.Enum.GetValues(typeof(ObstacleRsc)))
		{
			Cache.Add(Resources.Load<GameObject>(Get(i)));
			Cache.Add(Resources.Load<GameObject>(Get(i) + theme.ToString()));
		}
	}
	
	public static void Unload()
	{
		// The Count check skips the asset sweep when nothing is cached, so a repeated Unload does
		// nothing.
		if (Cache.Count > 0)
		{
			Cache.Clear();
			Resources.UnloadUnusedAssets();
		}
	}
}
