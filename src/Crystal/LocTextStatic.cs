using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Extension of LocText that can use a static Language override that doesn't change when the game language changes.
	/// Place this script on an object instead of LocText to use it correctly.
	/// </summary>
	public class LocTextStatic : LocText
	{
		[SerializeField] private Language Lang = Language.enUS;

        /// <summary>
        /// Ignores the global language so this label stays fixed across language changes.
        /// </summary>
        public override Language GetLang ()
        {
            return Lang;
        }

		/// <summary>
		/// Changes the language and refreshes the UI immediately.
		/// </summary>
		/// <param name="lang">Lang.</param>
		public void SetLang (Language lang)
		{
			Lang = lang;
			// Only this label refreshes; Align still uses the global language for right to left.
			Refresh ();
		}
    }
}
