using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Writes files. If you want them hidden, use Windows. 
	/// </summary>
	public class Writer
	{
		/// <summary>
		/// The directory to save to. 
		/// </summary>
		public string Dir { get; private set; }

		/// <summary>
		/// Whether files are hidden after they are saved. 
		/// </summary>
		private bool Hidden;

		/// <summary>
		/// The directory separator char.
		/// </summary>
		private char Sep = Path.DirectorySeparatorChar;

		/// <summary>
		/// The directory to add to the current path.
		/// </summary>
		private string Subfolder = "Logs";

		/// <summary>
		/// Contains written paths for save and delete operations. 
		/// </summary>
		private List<string> Paths = new List<string> ();

		public Writer (string subfolder = "", bool hidden = false)
		{
			/* Do not allow no subfolder. */
			if (string.IsNullOrEmpty (subfolder)) {
				// An empty subfolder would make files land directly in the working directory, so
				// "Logs" is used instead.
				Subfolder = "Logs";
			} else {
				Subfolder = subfolder;
			}
			// Dir always ends with a separator, so filenames are appended directly.
			Dir = Directory.GetCurrentDirectory () + Sep + ((string.IsNullOrEmpty (Subfolder)) ? string.Empty : Subfolder + Sep);
			Hidden = hidden;
		}

		/// <summary>
		/// Writes the passed contents (unsafely) to the currently configured directory. 
		/// If 'hidden' is passed true during construct, files are hidden after writing.
		/// Keeps record of all created files. 
		/// </summary>
		/// <returns>The file path that was written to, or empty if writing failed</returns>
		public string WriteFile (string filename, string contents)
		{
			var path = GetPath (filename);
			try {
				// Hidden files must be unhidden first because on Windows opening a hidden file for
				// overwrite throws UnauthorizedAccessException.
				if (IsFileHidden (path)) {
					HideFile (path, false);
				}

				using (var writer = new StreamWriter (path)) {
					writer.WriteLine (contents);
					// The path is recorded on every write, so writing the same filename twice
					// lists it twice for DeleteFiles.
					Paths.Add (path);
					if (Hidden) {
						// Hiding while the stream is still open sets the attribute before content
						// is flushed at the end of the using block.
						HideFile (path, true);
					}
					LogWrap.Log (LogCat.Crystal, string.Format ("Wrote {0}file {1}", (Hidden ? "hidden " : string.Empty), path));
				}
			} catch (IOException) {
				LogWrap.LogError ("Please close the file and try again - " + path);
				path = string.Empty;
			} catch (Exception e) {
				LogWrap.LogError (e.ToString ());
				path = string.Empty;
			}
			return path;
		}

		/// <summary>
		/// Serializes the specified object to JSON and sends it to WriteFile (). 
		/// Returns the path the file was written to. 
		/// </summary>
		/// <param name="filename">Filename.</param>
		/// <param name="obj">Object.</param>
		/// <returns>The file path that was written to</returns>
		public string SerializeFile (string filename, System.Object obj)
		{
			var path = string.Empty;
			var data = string.Empty;

			try {
				// JsonUtility only serializes fields Unity can serialize; a failure here returns
				// an empty path and writes nothing.
				data = JsonUtility.ToJson (obj);
				path = WriteFile (filename, data);
			} catch (Exception e) {
				LogWrap.LogError (e.ToString ());
			}
			return path;
		}

		/// <summary>
		/// Returns the path.
		/// </summary>
		/// <param name="filename">Filename.</param>
		private string GetPath (string filename)
		{
			var path = Dir + filename;
			try {
				// Directory creation failure is only logged, so the write afterwards will throw
				// and be reported by WriteFile.
				if (!Directory.Exists (Dir)) {
					Directory.CreateDirectory (Dir);
					LogWrap.Log (LogCat.Crystal, "Created path " + Dir);
				}
			} catch (Exception e) {
				LogWrap.LogError (e.ToString ());
			}
			return path;
		}

		/// <summary>
		/// Returns whether a file has the attribute .Hidden.
		/// </summary>
		/// <param name="path">Path.</param>
		private bool IsFileHidden (string path)
		{
			var isHidden = false;
			try {
				if (File.Exists (path)) {
					isHidden = (File.GetAttributes (path) & FileAttributes.Hidden) == FileAttributes.Hidden;
				}
			} catch (Exception e) {
				// A failed attribute check counts as not hidden.
				Debug.Log (e.ToString ());
			}
			return isHidden;
		}

		/// <summary>
		/// Hides the file by setting the file attribute .Hidden to true. 
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="hide">If set to <c>true</c> hide.</param>
		private void HideFile (string path, bool hide)
		{
			try {
				if (File.Exists (path)) {
					if (hide) {
						File.SetAttributes (path, File.GetAttributes (path) | FileAttributes.Hidden);
					} else {
						File.SetAttributes (path, File.GetAttributes (path) & ~FileAttributes.Hidden);
					}
				}
			} catch (Exception e) {
				LogWrap.LogError (e.ToString ());
			}
		}


		/// <summary>
		/// Deletes the files in Paths.
		/// </summary>
		public void DeleteFiles ()
		{
			foreach (string path in Paths) {
				try {
					if (File.Exists (path)) {
						// Unhiding comes first so the delete works on systems where the attribute
						// blocks it; Paths is not cleared afterwards.
						HideFile (path, false);
						File.Delete (path);
						LogWrap.Log (LogCat.Crystal, "Deleted file " + path);
					}
				} catch (Exception e) {
					LogWrap.LogError (e.ToString ());
				}
			}
		}
	}
}
