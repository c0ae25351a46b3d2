using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Destroy this GameObject if running on one of the listed platforms. 
	/// </summary>
	public class PlatformDestroy : MonoBehaviour
	{
		#region Editor fields

		[SerializeField] private RuntimePlatform[] Platforms;

		#endregion

		#region Unity methods

		protected virtual void Awake ()
		{
			// Destroy removes the object at the end of the frame, so other components on it still
			// run their own Awake first.
			if (IsPlatformRunning ()) {
				Destroy (gameObject);
			}
		}

		#endregion

		/// <summary>
		/// Returns true if this platform is in the list.
		/// </summary>
		private bool IsPlatformRunning ()
		{
			// Platforms left unassigned in the inspector would throw here; an empty array keeps
			// the object on every platform.
			foreach (var p in Platforms) {
				if (p == Application.platform) {
					return true;
				}
			}
			return false;
		}
	}
}
