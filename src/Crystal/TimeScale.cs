using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Set time on Time.timeScale, and conditionally adjust Time.fixedDeltaTime to accommodate. 
	/// Keeps internal physics data correct at various Time.timeScale values. 
	/// </summary>
	public static class TimeScale
	{
		/// <summary>
		/// The original Time.fixedDelta value.
		/// </summary>
		private static float BaseFDT = 1f / 50f;

		private static bool Init = false;

		/// <summary>
		/// Set a new timeScale and adjust fixedDeltaTime accordingly. 
		/// </summary>
		public static void Set (float timeScale)
		{
			// The first call records the project's physics step so repeated calls always scale
			// from it rather than from an already scaled value.
			if (!Init) {
				Init = true;
				BaseFDT = Time.fixedDeltaTime;
			}
            Time.timeScale = timeScale;
			// At a scale of zero the physics step is left unchanged, since a zero fixedDeltaTime
			// is not usable; for example 0.5 gives 0.02 * 0.5 = 0.01.
			if (timeScale > 0.0f) {				
				Time.fixedDeltaTime = BaseFDT * timeScale;
			}
		}

		/// <summary>
		/// Get the current magnitude of time.
		/// </summary>
		public static float Get ()
		{
			return Time.timeScale;
		}
	}
}
