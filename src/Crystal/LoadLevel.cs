using UnityEngine;
using UnityEngine.SceneManagement;

namespace Crystal
{
	/// <summary>
	/// Loads scenes by name or build index.
	/// </summary>
	public class LoadLevel : MonoBehaviour
	{
		#region Fields

		[SerializeField] private string LevelName;

		#endregion

		/// <summary>
		/// Load the level named in the editor.
		/// </summary>
		public void Load()
		{
			// LevelName must match a scene in the build settings; an empty or unknown name makes
			// Unity log an error and load nothing.
			SceneManager.LoadScene (LevelName);
		}

		/// <summary>
		/// Loads the level named in the editor asynchronously.
		/// </summary>
		public void LoadAsync()
		{
			// The returned operation is discarded, so callers cannot track progress or delay
			// activation of the new scene.
			SceneManager.LoadSceneAsync (LevelName);
		}

		/// <summary>
		/// Load the level named in the argument.
		/// </summary>
		public void LoadName (string levelName)
		{
			SceneManager.LoadScene (levelName);
		}

		/// <summary>
		/// Load the level named in the argument asynchronously.
		/// </summary>
		public void LoadNameAsync (string levelName)
		{
			SceneManager.LoadSceneAsync (levelName);
		}

		/// <summary>
		/// Load the passed level in build index.
		/// </summary>
		public void LoadId (int levelId)
		{
			// Build indices start at 0 and must be below the number of scenes in the build
			// settings.
			SceneManager.LoadScene (levelId);
		}

		/// <summary>
		/// Load the passed level in build index asynchronously.
		/// </summary>
		public void LoadIdAsync (int levelId)
		{
			SceneManager.LoadSceneAsync (levelId);
		}
	}
}
