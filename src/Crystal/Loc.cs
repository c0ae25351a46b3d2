using System;
using System.Xml.Linq;
using System.Linq;
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Localisation manager class. Loads language choice from PlayerPrefs then sets up the table. Language can be changed at any time using SetLanguage ().
	/// All UI Text elements should use the LocText class to ensure that their contents are updated when the language is changed.
	/// Use Get () to retrieve a string from the table.
	/// </summary>
	public static class Loc
	{
        private static Language Lang = Language.enUS;
		private static XDocument Table;
        private static string LocRscPath = "LocTable";

		#region XML Elements
		private const string LocName = "localisation";
		private const string BlobName = "blob";
        private const string KeyName = "key";
        #endregion

        #region Delegates
        public delegate void GenericAction ();
        public static event GenericAction OnLanguageChange;
        #endregion

        public const string PlayerPrefKey = "Loc";
		public const string NotFound = "N/A";

		#region Properties
		private static Language LangFailsafe { get { return Language.enUS; } }
		private static string LangString { get { return GetLangAsString(Lang); } }
        #endregion

        #region Behaviour
        private static void FireLanguageChange ()
        {
            if (OnLanguageChange != null) { OnLanguageChange (); }
        }
        #endregion

        #region Public Methods

        public static void Init ()
		{
			// Get active language from last time the app was run, if it exists, otherwise use system default.
			Lang = ConvertLangCode (PlayerPrefs.GetInt (PlayerPrefKey));

			// Load table
			TextAsset dbTextFile = Util.LoadResourceText(LocRscPath);
			// Throws if the resource is missing, since dbTextFile is dereferenced without a check.
			Table = XDocument.Parse (dbTextFile.text);
		}

		public static string Get (string key)
		{
			// Lazy load first, so the saved language is read before it is used.
			if (Table == null) { Init (); }
			return Get (key, Lang);
		}

		/// <summary>
		/// Returns the localised text for passed in key and language. If no value is found, NotFound is returned.
		/// </summary>
		/// <returns>The localised text, or "N/A" if no value found.</returns>
		/// <param name="key">Key.</param>
		/// <param name="lang">Lang.</param>
		public static string Get (string key, Language lang)
		{
			string result = NotFound;
            string tlang = GetLangAsString (lang);

			// Lazy load, so Get works even if Init was never called explicitly.
			if (Table == null) { Init (); }

			try
			{
				// Any blob lacking a key element or the requested language element throws here and
				// is caught below, leaving the result as NotFound.
				string[] strings = (from blob in Table.Element(LocName).Elements(BlobName)
					where blob.Element(KeyName).Value.Equals(key)
							select blob.Element (tlang).Value).ToArray ();
				// Duplicate keys are reported and return NotFound rather than picking one.
				if (strings.Length == 0) { LogWrap.LogErrorFormat ("No localisation string found for Lang='{0}' and Key='{1}'", tlang, key); }
				else if (strings.Length > 1) { LogWrap.LogErrorFormat ("More than one result was found for Lang='{0}' and Key='{1}'", tlang, key); }
				else { result = strings[0]; }

				// Arabic glyphs are reshaped after lookup, so NotFound itself also passes through
				// the fixer when arSA is active.
				if (lang == Language.arSA) { result = ArabicSupport.ArabicFixer.Fix(result, false, false); }
			}
			catch (Exception e)
			{
				LogWrap.LogErrorFormat ("Localisation lookup failed on Lang='{0}' with Key='{1}'. Check text exists with correct spelling and case sensitivity.\n" + e, tlang, key);
			}

			return result;
		}

		public static Language GetLanguage ()
		{
			return Lang;
		}

		public static void SetLanguage (Language lang)
		{
			Lang = lang;
			// Persisted as the enum's integer value, so reordering the Language enum changes which
			// language saved players get.
			PlayerPrefs.SetInt (PlayerPrefKey, (int) Lang);

            // Subscribers such as LocText refresh their text here.
            FireLanguageChange ();
		}

        /// <summary>
        /// Right to left orientation check.
        /// </summary>
        /// <returns><c>true</c>, if right to left used, <c>false</c> otherwise.</returns>
        public static bool IsRightToLeft ()
        {
            return IsRightToLeft (Lang);
        }

        public static bool IsRightToLeft (Language lang)
        {
            return (lang == Language.arSA);
        }
        #endregion

        #region Private Methods

        private static string GetLangAsString (Language lang)
		{
			return lang.ToString ();
		}

		/// <summary>
		/// Mainly used for PlayerPrefs storage. 
		/// Handles cases where the failsafe language needs to be substituted. 
		/// Attempts to use the system language, if it's invalid the failsafe is used.
		/// </summary>
		/// <returns>The language code.</returns>
		/// <param name="langCode">Lang code.</param>
		private static Language ConvertLangCode (int langCode)
		{
			Language lang = LangFailsafe;

			if (Enum.IsDefined (typeof (Language), langCode))
			{
				lang = (Language) langCode;
			}
			else
			{
				// Zero is the PlayerPrefs default for an unset key, so only other undefined values
				// are logged.
				if (langCode != 0) { LogWrap.LogError ("Language code not defined: " + langCode); }

				lang = GetSystem ();
				// Stores the system choice and fires OnLanguageChange; this runs during Init,
				// before Table is assigned.
				SetLanguage (lang);
			}

			LogWrap.LogFormat (LogCat.Crystal, "Converted language code {0} to {1}", langCode, lang);

			return lang;
		}

		/// <summary>
		/// Returns the active application language as codified in the Language enum.
		/// </summary>
		/// <returns>The system.</returns>
		private static Language GetSystem ()
		{
			Language lang = LangFailsafe;
            SystemLanguage sl = Application.systemLanguage;

            // Unmapped system languages keep the enUS failsafe.
            switch (sl)
            {
                case SystemLanguage.Arabic: { lang = Language.arSA; break; }
                case SystemLanguage.German: { lang = Language.deDE; break; }
                case SystemLanguage.English: { lang = Language.enUS; break; }
                case SystemLanguage.Spanish: { lang = Language.esES; break; }
                case SystemLanguage.French: { lang = Language.frFR; break; }
                case SystemLanguage.Indonesian: { lang = Language.idID; break; }
                case SystemLanguage.Italian: { lang = Language.itIT; break; }
                case SystemLanguage.Japanese: { lang = Language.jaJP; break; }
                case SystemLanguage.Korean: { lang = Language.koKR; break; }
                case SystemLanguage.Portuguese: { lang = Language.ptBR; break; }
                case SystemLanguage.Russian: { lang = Language.ruRU; break; }
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                // All Chinese variants share the simplified table column.
                case SystemLanguage.Chinese: { lang = Language.zhCHS; break; }
                default:
                {
                    LogWrap.LogFormat (LogCat.Crystal, "Language code not recognised: {0}. Returning failsafe: {1}.", sl.ToString (), lang.ToString ());
                    break;
                }
            }

            LogWrap.LogFormat (LogCat.Crystal, "System language: {0}. Converted to internal language: {1}.", sl.ToString (), lang.ToString ());

			return lang;
		}
        #endregion
    }
}
