// Stand-in for Unity's device information (Screen, SystemInfo, RuntimePlatform, SystemLanguage): this machine's values, or what a test sets.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer,
		LinuxEditor,
		TizenPlayer,
		tvOS
	}

	public enum SystemLanguage
	{
		Arabic,
		Chinese,
		English,
		French,
		German,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}

	/// <summary>The game view's size in pixels and its dpi; a test may set them.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get; set; } = 96f;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;

		/// <summary>A stable id for this machine (a hash of its name), as the editor gives one.</summary>
		public static string deviceUniqueIdentifier { get; set; } =
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}
}
