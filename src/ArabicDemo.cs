/*
 * Once a second, rewrites the sibling Text with a raw Arabic string, that string after
 * ArabicSupport.ArabicFixer.Fix, and the result of Crystal.Loc.Get for LocKey and arSA, so the
 * three can be compared.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArabicDemo : MonoBehaviour
{
    [SerializeField] private string Arabic;
    [SerializeField] private string LocKey;

    private Text TxtOut;

    private void Awake()
    {
        TxtOut = GetComponent<Text>();
    }

    private void Start()
    {
        StartCoroutine(Translate());
    }

    private IEnumerator Translate()
    {
        // Never exits on its own; it ends when Unity stops the coroutine, such as when the object
        // is disabled or destroyed.
        while (true)
        {
            TxtOut.text = "This sentence (wrong display):\n" + Arabic + "\n\nWill appear correctly as:\n" + ArabicSupport.ArabicFixer.Fix(Arabic, false, false) + "\n\nFrom XML:\n" + Crystal.Loc.Get(LocKey, Crystal.Language.arSA);
            yield return new WaitForSeconds(1f);
        }
    }
}
