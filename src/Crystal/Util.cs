/*
 * Gathers static helpers used across the project: byte and Base64 conversion, platform and
 * OS-version checks, hierarchy paths, rounding and averaging, collider volumes, Resources loading
 * and joining collections into strings. Methods that can fail catch or detect the failure and hand
 * back an empty array, zero, null or a null resource instead of throwing. They report the failure
 * through LogWrap's error methods, which print regardless of category. The OS-version trace and
 * the two test methods print only when the Crystal category is on. The two coroutines need a
 * MonoBehaviour to run them and report back through a callback or by setting a scrollbar.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

namespace Crystal
{
	public static class Util
	{		
		#region Static methods

		/// <summary>
		/// Convert a byte array into an array of ints. 
		/// </summary>
		public static int[] BytesToInts (byte[] bytes)
		{
			// A null array gives an empty int array; each byte widens to 0..255, so {1, 255}
			// becomes {1, 255}.
			return (bytes == null) ? new int[0] : Array.ConvertAll<byte, int> (bytes, b => b);
		}

		/// <summary>
		/// Convert a byte array into an array of ints, and return a joined string version. 
		/// </summary>
		public static string BytesToIntsString (byte[] bytes)
		{
			var ints = Util.BytesToInts (bytes);
			// For example {3, 10} gives "3, 10"; null goes through the empty int array and gives
			// an empty string.
			return string.Join (", ", Array.ConvertAll<int, string> (ints, i => i.ToString ()));
		}

		/// <summary>
		/// Convert a byte array into a Base64 string. 
		/// </summary>
		public static string BytesToString (byte[] bytes)
		{
			// A null array encodes the same as an empty one, so callers never receive null.
			return (bytes == null) ? Convert.ToBase64String (new byte[0]) : Convert.ToBase64String (bytes);
		}

		/// <summary>
		/// Convert a Base64 string into a byte array. 
		/// </summary>
		public static byte[] StringToBytes (string strBase64)
		{
			// The empty result covers null, empty and malformed input alike; the catch below logs
			// the bad string and leaves this value in place.
			byte[] bytes = new byte[0];
			
			if (!string.IsNullOrEmpty (strBase64)) {
				try {
					bytes = Convert.FromBase64String (strBase64);
				} catch (Exception e) {
					LogWrap.LogErrorFormat ("Could not convert string '{0}' from Base64 to bytes. Returning empty byte array.\n{1}", strBase64, e.ToString ());
				}
			}
			return bytes;
		}

		public static bool IsInRange (DateTime d, DateTime min, DateTime max)
		{
			// Both bounds are inclusive; if min is after max, no value is in range.
			return d >= min && d <= max;
		}

		public static bool IsInRange (TimeSpan t, TimeSpan min, TimeSpan max)
		{
			return t >= min && t <= max;
		}

		/// <summary>
		/// Runs as a coroutine: it yields until the request finishes, then calls action with true
		/// only when WWW reports no error. Any non-error response counts as connected. Time.time is
		/// scaled game time, so the logged seconds follow Time.timeScale.
		/// </summary>
		public static IEnumerator IsInternetAvailable (string url, Action<bool> action)
		{
			bool connected = false;
			var startTime = Time.time;
			WWW www = new WWW (url);
			Debug.Log ("Testing connection to " + url);
			yield return www;

			if (www.error != null) {
				Debug.LogErrorFormat ("Failed to connect to {0} after {1}s\n {2}", url, Time.time - startTime, www.error);
			} else {
				connected = true;
				Debug.LogFormat ("<color=green><b>Successful</b></color> hit on {0} after {1}s (Internet is connected)\n {2}", url, Time.time - startTime, www.text);
			}
			www.Dispose ();
			action (connected);
		}

		public static bool IsStandalone ()
		{
			// Only the three desktop players count; the editor is added by IsStandaloneEditor.
			return
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.LinuxPlayer;
		}

		public static bool IsStandaloneEditor ()
		{
			return Util.IsStandalone () || Application.isEditor;
		}

		public static float OsVersion ()
		{
			// Zero stands for unknown: it is returned for unhandled platforms and for any parse
			// failure, which OsVersionValid relies on.
			float version = 0f;
			var osString = SystemInfo.operatingSystem;
			var platform = Application.platform;

			try {
				switch (platform) {
				case RuntimePlatform.Android:
					// Takes the third space-separated token; a shorter string throws an index
					// exception, which the catch below turns into a result of 0.
					var android = osString.Split (' ') [2];
					// Parsed with the invariant culture, so "8.1" reads the same on any locale.
					version = Convert.ToSingle (ShortVersion (android), CultureInfo.InvariantCulture);
					break;
				case RuntimePlatform.IPhonePlayer:
					var ios = osString.Split (' ') [1];
					version = Convert.ToSingle (ShortVersion (ios), CultureInfo.InvariantCulture);
					break;
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
					var osx = osString.Split (' ') [3];
					version = Convert.ToSingle (ShortVersion (osx), CultureInfo.InvariantCulture);
					break;
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
					// Takes the text between the first '(' and the next ')'; with no '(' the [1]
					// index throws and the result stays 0.
					var win = osString.Split ('(') [1].Split (')') [0];
					version = Convert.ToSingle (ShortVersion (win), CultureInfo.InvariantCulture);
					break;
				default:
					LogWrap.LogError ("Unhandled operating system version for " + platform);
					break;
				}
			} catch (Exception e) {
				LogWrap.LogErrorFormat ("Unhandled exception for platform {0}\n{1}", platform, e.ToString ());
			}
			// Prints only when DbgCrystal is on.
			LogWrap.LogFormat (LogCat.Crystal, "Platform={0}, OSV (string)={1}, OSV (float)={2}", platform, osString, version);
			return version;
		}

		public static bool OsVersionValid ()
		{
			return OsVersion () > 0f;
		}

		public static void Quit ()
		{
			// On iPhone and tvOS the call does nothing.
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.tvOS) {
				Application.Quit ();
			}
		}

		public static int RemoveComponents<T> (Transform parent, bool includeParent = true) where T : Component
		{
			var ret = 0;
			// GetComponentsInChildren also returns the parent's own components; the check below
			// drops those when includeParent is false. DestroyImmediate removes each at once, and
			// the return value counts only the destroyed ones.
			var components = parent.GetComponentsInChildren<T> ();
			
			for (int i = 0; i < components.Length; i++) {
				var c = components [i];
				if (c.transform != parent || (c.transform == parent && includeParent)) {
					GameObject.DestroyImmediate (c);
					ret++;
				}
			} 
			return ret;
		}

		/// <summary>
		/// With zero frames the loop is skipped and the value is set on the first step; the null
		/// check covers a scrollbar destroyed while waiting.
		/// </summary>
		public static IEnumerator ScrollAfter (int frames, Scrollbar scb, float value)
		{
			int i = 0;
			while (i < frames) {
				yield return null;
				i++;
			}

			if (scb != null) {
				scb.value = value;
			}
		}

		public static IEnumerator ScrollAfter (float secs, Scrollbar scb, float value)
		{
			// WaitForSeconds uses scaled time, so at a timeScale of 0 this never resumes.
			yield return new WaitForSeconds (secs);

			if (scb != null) {
				scb.value = value;
			}
		}

		/// <summary>
		/// Shorten the version to major.minor revision format.
		/// </summary>
		private static string ShortVersion (string version)
		{
			// "10.3.1" becomes "10.3"; "8.1" and "10" are returned unchanged, so the float parse
			// sees at most one dot.
			var v = version.Split ('.');

			if (v.Length > 2) {
				return v [0] + "." + v [1];
			} else {
				return version;
			}
		}

		/// <summary>
		/// Write passed byte array to disk and return the path that was created.
		/// </summary>
		public static string WriteBinaryFile (byte[] bytes, string path)
		{
			try {
				// File.Create overwrites an existing file; on any failure the method returns null
				// instead of the path.
				using (var bw = new BinaryWriter (File.Create (path))) {
					bw.Write (bytes);
					bw.Close ();
				}
			} catch (Exception e) {
				LogWrap.LogError ("Could not save thumbnail to " + path + "\n" + e.ToString ());
				return null;
			}
			return path;
		}

		#region Transform helpers

		public static string ChildPath (GameObject obj)
		{
			// Splits once at the first slash to drop the root: "Root/Arm/Hand" gives "Arm/Hand",
			// and a root object gives an empty string.
			var split = Util.HierarchyPath (obj).Split (new char[]{ '/' }, 2);
			return split.Length == 2 ? split [1] : string.Empty;
		}

		public static string ChildPath (Transform t)
		{
			return Util.ChildPath (t.gameObject);
		}

		public static Transform FindChild (string childName, Transform parent)
		{
			Transform child = null;
			// The search includes the parent itself. Each match overwrites the last, so with
			// duplicate names the last one in GetComponentsInChildren order is returned. With no
			// match the method logs an error and returns null.
			var transforms = parent.GetComponentsInChildren<Transform> ();
			for (int i = 0; i < transforms.Length; i++)
				if (transforms [i].name == childName)
					child = transforms [i];
			if (child == null) {
				LogWrap.LogErrorFormat ("{0} was not found as a child of the selected parent {1}.", childName, parent.name);
			}
			return child;
		}

		public static string HierarchyPath (GameObject obj)
		{
			var path = obj.name;
			// Climbs to the root, prepending each parent: Hand under Arm under Root yields
			// "Root/Arm/Hand".
			while (obj.transform.parent != null) {
				obj = obj.transform.parent.gameObject;
				path = obj.name + "/" + path;
			}
			return path;
		}

		public static string HierarchyPath (Transform t)
		{
			return Util.HierarchyPath (t.gameObject);
		}

		#endregion

		#region Mathematics

		public static double Clamp (double val, double min, double max)
		{
			// Because min is tested first, a min above max gives min when val <= min and max
			// otherwise.
			if (val <= min) {
				return min;
			} else if (val >= max) {
				return max;
			}
			return val;
		}

		public static Vector2 GetAvg (List<Vector2> vectors)
		{
			Vector2 avg = Vector2.zero;
			// An empty list returns Vector2.zero instead of dividing by zero.
			if (vectors.Count > 0) {
				Vector2 sum = Vector2.zero;
				foreach (var v in vectors) {
					sum += v;
				}
				avg = sum / vectors.Count;
			} 
			return avg;
		}

		public static float GetAvg (List<float> values)
		{
			float avg = 0;
			if (values.Count > 0) {
				float sum = 0;
				foreach (var v in values) {
					sum += v;
				}
				avg = sum / values.Count;
			} 
			return avg;
		}

		public static float GetMax (List<float> values)
		{
			// An empty list returns 0.
			float max = values.Count > 0 ? values [0] : 0;
			if (values.Count > 0) {
				for (int i = 0; i < values.Count; i++) {
					max = Mathf.Max (max, values [i]);
				}
			}
			return max;
		}

		public static int RoundTo (int num, int divisor)
		{
			// A zero divisor or an exact multiple returns num unchanged; otherwise it goes to the
			// nearest multiple, e.g. RoundTo(7, 5): 1.4 rounds to 1, giving 5. Mathf rounds .5 to
			// even, so RoundTo(5, 2) gives 4.
			return (divisor == 0 || num % divisor == 0) ? num : divisor * Mathf.RoundToInt ((float)num / (float)divisor);
		}

		public static float RoundTo (float num, float divisor)
		{
			return (divisor == 0 || num % divisor == 0) ? num : divisor * Mathf.Round (num / divisor);
		}

		public static int RoundUp (int num, int divisor)
		{
			// For negative num the C# remainder is negative, so the step is taken modulo the divisor:
			// RoundUp(-7, 5) gives -7 + (7 % 5) = -5.
			return (divisor == 0 || num % divisor == 0) ? num : num + (divisor - (num % divisor)) % divisor;
		}

		public static float RoundUp (float num, float divisor)
		{
			// Same steps with the float remainder, e.g. RoundUp(2.2, 0.5): 2.2 % 0.5 is 0.2, 0.5 -
			// 0.2 is 0.3, and 2.2 + 0.3 gives 2.5.
			return (divisor == 0 || num % divisor == 0) ? num : num + (divisor - (num % divisor)) % divisor;
		}

		#endregion

		#region Random

		/// <summary>
		/// Gets a random hashcode seed.
		/// </summary>
		public static int SeedGet ()
		{
			// The hash of a fresh Guid gives a seed anywhere in the int range.
			return Guid.NewGuid ().GetHashCode ();
		}

		/// <summary>
		/// Seed the random number generator with a random hashcode seed.
		/// </summary>
		public static void SeedRandom ()
		{
			Util.SeedSet (Util.SeedGet ());
		}

		/// <summary>
		/// Seed the random number generator with the specified seed.
		/// </summary>
		public static void SeedSet (int seed)
		{
			// This reseeds Unity's global generator, so every UnityEngine.Random caller is
			// affected.
			UnityEngine.Random.InitState (seed);
		}

		#endregion

		#region Volume

		public static float Vol (BoxCollider col)
		{
			// Local size times lossy scale on each axis; Abs keeps a negative scale from giving a
			// negative volume, and rotation has no effect.
			return Mathf.Abs (col.size.x * col.size.y * col.size.z * col.transform.lossyScale.x * col.transform.lossyScale.y * col.transform.lossyScale.z);
		}

		public static float Vol (Vector3 v)
		{
			return Mathf.Abs (v.x * v.y * v.z);
		}

		public static float Vol (SphereCollider col)
		{
			//4/3 * pi * r^3, multiplied by the greatest amplitude of x, y or z lossy scale
			var r = Mathf.Pow (col.radius, 3);
			// Scales the cubed radius by the largest absolute scale axis, so a sphere scaled (2,
			// 1, 1) is treated as radius doubled on every axis.
			r *= Mathf.Max (new float[]{ Mathf.Abs (col.transform.lossyScale.x), Mathf.Abs (col.transform.lossyScale.y), Mathf.Abs (col.transform.lossyScale.z) });
			return Mathf.Abs (4.1887903f * r);
		}

		#endregion

		#region Resources 

		public static RuntimeAnimatorController LoadResourceRAC (string name)
		{
			var loaded = Resources.Load<RuntimeAnimatorController> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static GameObject LoadResourceGO (string name)
		{
			var loaded = Resources.Load<GameObject> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static Sprite LoadResourceSprite (string name)
		{
			var loaded = Resources.Load<Sprite> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static Sprite[] LoadResourceSprites (string name)
		{
			// LoadAll returns every Sprite under the path, so a sprite sheet yields all its
			// slices.
			var loaded = Resources.LoadAll<Sprite> (name);
			// LoadAll gives an empty array, not null, when nothing is found.
			if (loaded == null || loaded.Length == 0) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static Texture LoadResourceTex (string name)
		{
			var loaded = Resources.Load<Texture> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static TextAsset LoadResourceText (string name)
		{
			var loaded = Resources.Load<TextAsset> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		public static ScriptableObject LoadResourceSO (string name)
		{
			var loaded = Resources.Load<ScriptableObject> (name);
			if (loaded == null) {
				LogResourceError (name);
			}
			return loaded;
		}

		private static void LogResourceError (string name)
		{
			LogWrap.LogErrorFormat ("Could not find resource '{0}'. Check your spelling and that it exists in a Resources folder.", name);
		}

		#endregion

		#region String methods

		public static string ArrayToString<T> (T[] array, string separator)
		{
			// Each element goes through ToString, so a null element throws.
			return System.String.Join (separator, System.Array.ConvertAll<T, System.String> (array, x => x.ToString ()));
		}

		public static string BitArrayToString (BitArray ba)
		{
			// Bit i becomes character i, so bits true, false, true give "101".
			var bits = new char[ba.Length];
			for (int i = 0; i < ba.Length; i++) {
				bits [i] = ba.Get (i) ? '1' : '0';
			}
			return new string (bits);
		}

		/// <summary>
		/// Verifies if the passed string is a valid Base64 string.
		/// </summary>
		public static bool IsBase64String (string s)
		{
			// Surrounding whitespace is trimmed before the length check, so it is ignored; a null
			// string throws.
			s = s.Trim ();
			// Length must be a multiple of four; this accepts an empty string and up to two
			// padding characters.
			return (s.Length % 4 == 0) && Regex.IsMatch (s, @"^[a-zA-Z0-9\+/]*={0,2}$", RegexOptions.None);
		}

		public static string ListToString<T> (List<T> list, string separator)
		{
			return System.String.Join (separator, System.Array.ConvertAll<T, System.String> (list.ToArray (), x => x.ToString ()));
		}

		#endregion

		#region Class testing

		public static void TestClamp ()
		{
			var s = new LogWrap (LogCat.Crystal);
			s.AppendLine ("TestClamp ():");
			int amm = 50;
			for (int i = 0; i < amm; i++) {
				double val = UnityEngine.Random.Range (-200f, 200f);
				// min is always negative and max always positive, so the bounds never cross; val
				// ranges wider than both so each clamp branch is exercised.
				double min = UnityEngine.Random.Range (-100f, -0.1f);
				double max = UnityEngine.Random.Range (0.1f, 100f);
				s.AppendLineFormat (" Clamp ({0}, {1}, {2}) = {3}", val, min, max, Util.Clamp (val, min, max));
			}
			s.Output ();
		}

		public static void TestRounding ()
		{
			var s = new LogWrap (LogCat.Crystal);
			s.AppendLine ("TestRounding ():");
			// Divisor 0 exercises the pass-through branch. The int casts turn 0.5 into 0 as well,
			// and truncate num toward zero.
			float[] divisors = new float[]{ 0, 0.5f, 1, 2.5f, 5 };
			int amm = 5;
			for (int i = 0; i < divisors.Length; i++) {
				float div = divisors [i];
				for (int j = 0; j < amm; j++) {
					float num = UnityEngine.Random.Range (-20f, 20f);
					// Lines end with "\n" instead of Environment.NewLine, which AppendLine uses.
					s.AppendFormat (" RoundTo ({0}, {1}) = {2}\n", num, div, Util.RoundTo (num, div));
					s.AppendFormat (" RoundUp ({0}, {1}) = {2}\n", num, div, Util.RoundUp (num, div));
					s.AppendFormat (" RoundTo ({0}, {1}) = {2}\n", (int)num, (int)div, Util.RoundTo ((int)num, (int)div));
					s.AppendFormat (" RoundUp ({0}, {1}) = {2}\n", (int)num, (int)div, Util.RoundUp ((int)num, (int)div));
				}
				s.AppendLine (string.Empty);
			}
			s.Output ();
		}

		#endregion
		#endregion
	}
}
