using System;
using System.Text;
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Wraps Unity Debug.Log and its variants.
	/// Set static logging categories to true to see logging coming through console. 
	/// Best used as a way to consolidate logs around the codebase. 
	/// </summary>
	public class LogWrap
	{
		#region Static logging switches

        /// <summary>
        /// Audio-specific debugging
        /// </summary>
        public static bool DbgAudio = false;

		/// <summary>
		/// Capture-specific debugging
		/// </summary>
		public static bool DbgCapture = false;

		/// <summary>
		/// Default debugging for this project
		/// </summary>
		public static bool DbgCrystal = false;

		/// <summary>
		/// Editor-specific debugging
		/// </summary>
		public static bool DbgEditor = false;

		/// <summary>
		/// Game-specific debugging
		/// </summary>
		public static bool DbgGame = false;

		/// <summary>
		/// Input-specific debugging
		/// </summary>
		public static bool DbgInput = false;

		/// <summary>
		/// Animation-specific debugging
		/// </summary>
		public static bool DbgPropAnim = false;

		/// <summary>
		/// Tween-specific debugging
		/// </summary>
		public static bool DbgTween = false;

		/// <summary>
		/// Web-specific debugging
		/// </summary>
		public static bool DbgWeb = false;

		#endregion

		#region Private fields

		private StringBuilder Builder;
		private LogCat Category;

		#endregion

		/// <summary>
		/// Each instance buffers text for one category; the buffer is never cleared, so a reused
		/// instance repeats earlier text on every Output.
		/// </summary>
		public LogWrap (LogCat category)
		{
			Builder = new StringBuilder ();
			Category = category;
		}

		#region Convenience methods for the StringBuilder

		/// <summary>
		/// Appends the passed string to the StringBuilder.
		/// </summary>
		public void Append (string s)
		{
			// Text appended while the category is off is dropped, not kept for later, so turning
			// the switch on mid-way yields a partial log.
			if (CategoryEnabled (Category)) {
				Builder.Append (s);
			}
		}

		/// <summary>
		/// Appends the passed string and arguments to the StringBuilder.
		/// </summary>
		public void AppendFormat (string s, params object[] args)
		{
			if (CategoryEnabled (Category)) {
				Builder.AppendFormat (s, args);
			}
		}

		/// <summary>
		/// Appends the passed string with a new line.
		/// </summary>
		public void AppendLine (string s)
		{
			if (CategoryEnabled (Category)) {
				Builder.AppendLine (s);
			}
		}

		/// <summary>
		/// Appends the passed string and arguments with a new line.
		/// </summary>
		public void AppendLineFormat (string s, params object[] args)
		{
			if (CategoryEnabled (Category)) {
				// The newline is joined onto the format string before formatting, so braces in the
				// appended text are not an issue but braces in s must still be valid format items.
				AppendFormat (s + Environment.NewLine, args);
			}
		}

		/// <summary>
		/// If the string builder is empty.
		/// </summary>
		public bool IsEmpty ()
		{
			// This stays true whenever the category is off, because appends are skipped.
			return Builder.Length == 0;
		}

		/// <summary>
		/// Log the contents of the StringBuilder.
		/// </summary>
		public void Output ()
		{
			// The category is checked again here, so switching it off after appending suppresses
			// the whole buffered message.
			if (CategoryEnabled (Category)) {
				Log (Category, Builder.ToString ());
			}
		}

		#endregion

		#region Convenience methods for the Debug class

		/// <summary>
		/// Static implementation of Debug.Log. Only outputs if the specified category is on.
		/// </summary>
		public static void Log (LogCat c, string s)
		{
			if (CategoryEnabled (c)) {
				Debug.Log (s);
			}
		}

		/// <summary>
		/// Static implementation of Debug.Log. Only outputs if the specified category is on. 
		/// Also takes a context object as argument.
		/// </summary>
		public static void Log (LogCat c, string s, UnityEngine.Object o)
		{
			if (CategoryEnabled (c)) {
				Debug.Log (s, o);
			}
		}

		/// <summary>
		/// Static implementation of Debug.LogFormat. Only outputs if the specified category is on. 
		/// </summary>
		public static void LogFormat (LogCat c, string s, params object[] args)
		{
			if (CategoryEnabled (c)) {
				Debug.LogFormat (s, args);
			}
		}

		/// <summary>
		/// Static implementation of Debug.LogFormat. Only outputs if the specified category is on. 
		/// Also takes a context object as an argument.
		/// </summary>
		public static void LogFormat (UnityEngine.Object o, LogCat c, string s, params object[] args)
		{
			if (CategoryEnabled (c)) {
				Debug.LogFormat (o, s, args);
			}
		}

		/// <summary>
		/// Static implementation of Debug.LogError.
		/// </summary>
		public static void LogError (string s)
		{
			// Errors bypass the category switches and are always written.
			Debug.LogError (s);
		}

		/// <summary>
		/// Static implementation of Debug.LogError with a context object as an argument.
		/// </summary>
		public static void LogError (string s, UnityEngine.Object o)
		{
			Debug.LogError (s, o);
		}

		/// <summary>
		/// Static implementation of Debug.LogErrorFormat.
		/// </summary>
		public static void LogErrorFormat (string s, params object[] args)
		{
			Debug.LogErrorFormat (s, args);
		}

		/// <summary>
		/// Static implementation of Debug.LogErrorFormat with a context object as an argument.
		/// </summary>
		public static void LogErrorFormat (UnityEngine.Object o, string s, params object[] args)
		{
			Debug.LogErrorFormat (o, s, args);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// If the passed logging category is enabled.
		/// </summary>
		private static bool CategoryEnabled (LogCat c)
		{
			// A new LogCat value needs its own case and switch here, or it falls to default and is
			// always silent.
			switch (c) {

			case LogCat.Audio:
				return DbgAudio;

            case LogCat.Capture:
				return DbgCapture;

			case LogCat.Crystal:
				return DbgCrystal;

			case LogCat.Editor:
				return DbgEditor;

			case LogCat.Game:
				return DbgGame;

			case LogCat.Input:
				return DbgInput;

			case LogCat.PropAnim:
				return DbgPropAnim;

			case LogCat.Tween:
				return DbgTween;

			case LogCat.Web:
				return DbgWeb;

			default:
				return false;
			}
		}

		#endregion
	}
}
