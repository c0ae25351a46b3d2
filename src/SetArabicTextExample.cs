using UnityEngine;
using ArabicSupport;

/// <summary>
/// Shows the raw string next to its reshaped form, without tashkeel or Hindu digits.
/// </summary>
public class SetArabicTextExample : MonoBehaviour {
    public string text;
    // Use this for initialization
    void Start () {
        // Set the text after reshaping the Arabic letters.
        gameObject.GetComponent<GUIText>().text = "This sentence (wrong display):\n" + text + "\n\nWill appear correctly as:\n" + ArabicFixer.Fix(text,false,false);
    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
