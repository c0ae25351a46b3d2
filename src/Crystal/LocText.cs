/*
 * Keeps a UI Text in step with the Loc table: Refresh looks up Key in the language from GetLang,
 * fills any format arguments set through SetVars or SetKeyVars, then mirrors the alignment when
 * right-to-left support is on. Refresh is subscribed to Loc.OnLanguageChange only while enabled,
 * so a language switch rewrites every enabled label. A disabled label keeps its old text until
 * Refresh runs again, because OnEnable only resubscribes and does not refresh.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
	/// <summary>
	/// Localised text label. Attach to any UI Text object that should have its value controlled by the Loc class.
	/// </summary>
	public class LocText : MonoBehaviour
	{
		[SerializeField] private string Key;
        [SerializeField] private bool UseRightToLeft;
		
        private Text TxtLoc;
        /// <summary>
        /// Null means the looked-up text is shown as it is; non-null means the text is treated as a
        /// composite format string with these values.
        /// </summary>
        private object[] TxtVars;

        #region Behaviour
        void Awake ()
		{
            Init ();
		}

        void Start ()
        {
            Refresh ();
        }

        void OnEnable ()
        {
            Loc.OnLanguageChange += Refresh;
        }

        void OnDisable ()
        {
            // Removing the handler here keeps the static event from calling Refresh on disabled or
            // destroyed labels.
            Loc.OnLanguageChange -= Refresh;
        }

        private void Init ()
        {
            TxtLoc = GetComponent<Text>();
        }

        protected void Refresh ()
        {
            // SetKey or SetVars can reach Refresh before Awake has run, for example on an inactive
            // object, so the Text is fetched here if needed.
            if (TxtLoc == null)
            {
                Init ();
            }
            
            if (TxtVars == null)
            {
                TxtLoc.text = Loc.Get (Key, GetLang());
            }
            else
            {
                // string.Format throws when the text holds a token beyond the supplied values, for
                // example "{1}" with one value; the label then keeps its previous text and the
                // mismatch is logged.
                try
                {
					TxtLoc.text = string.Format (Loc.Get (Key, GetLang()), TxtVars);
                }
                catch (Exception e)
                {
					LogWrap.LogErrorFormat ("Localised text mismatch between Text tokens and TxtVars count on Lang={0}, Key={1}, Text='{2}', TxtVars={3}\n{4}",
						GetLang(),
						Key, 
						Loc.Get (Key, GetLang()),
						string.Join (",", Array.ConvertAll(TxtVars, x => x.ToString ())),
						e
                        );
                }
            }

            Align ();
        }

        /// <summary>
        /// Virtual so a subclass such as LocTextStatic can pin one language; this base version
        /// follows whatever language Loc currently has.
        /// </summary>
        public virtual Language GetLang ()
        {
            return Loc.GetLanguage ();
        }
        #endregion

        #region Getters/Setters
        public string GetKey ()
        {
            return Key;
        }

		public void SetKey (string key)
        {
            Key = key;

            Refresh ();
        }

		public void SetVars (params object[] vars)
		{
			TxtVars = vars;

			Refresh ();
		}

		public void SetKeyVars (string key, params object[] vars)
		{
			Key = key;
			TxtVars = vars;

			Refresh ();
		}

		/// <summary>
		/// This does not refresh, so the change takes effect on the next Refresh.
		/// </summary>
		public void SupportRightToLeft (bool on = true)
        {
            UseRightToLeft = on;
        }
        #endregion

        private void Align ()
        {
            if (UseRightToLeft)
            {
                bool right = Loc.IsRightToLeft ();

                // Only the horizontal part changes: for example, MiddleCenter becomes MiddleRight
                // when the language is right to left, and MiddleLeft otherwise, so centred text is
                // never centred again after the first alignment.
                switch (TxtLoc.alignment)
                {
                    case TextAnchor.LowerLeft:
                    case TextAnchor.LowerCenter:
                    case TextAnchor.LowerRight:
                    {
                        TxtLoc.alignment = right ? TextAnchor.LowerRight : TextAnchor.LowerLeft;
                        break;
                    }
                    case TextAnchor.MiddleLeft:
                    case TextAnchor.MiddleCenter:
                    case TextAnchor.MiddleRight:
                    {
                        TxtLoc.alignment = right ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
                        break;
                    }
                    case TextAnchor.UpperLeft:
                    case TextAnchor.UpperCenter:
                    case TextAnchor.UpperRight:
                    {
                        TxtLoc.alignment = right ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
                        break;
                    }
                    default:
                    {
                        TxtLoc.alignment = right ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
                        LogWrap.LogErrorFormat ("Unhandled text alignment: {0}. Used middle alignment.", TxtLoc.alignment.ToString ());
                        break;
                    }
                }
            }
        }
    }
}
