using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
    /// <summary>
    /// Loc language button. Attach to button to make it set the language.
    /// </summary>
    public class LocLang : MonoBehaviour
    {
        [SerializeField] private Language Lang;
        private Button BtnLanguage;

        void Awake ()
        {
            // Requires a Button on the same object; a missing one throws here.
            BtnLanguage = GetComponent <Button> ();
            BtnLanguage.onClick.AddListener (ClkLanguage);
        }

        public void ClkLanguage ()
        {
            Loc.SetLanguage (Lang);
        }
    }
}
