/*
 * Builds the credits list on wake by cloning text and link-button prefabs under one panel, so the
 * order of the calls in Awake is the order shown on screen. Section titles come from localization
 * keys. Each button gets a click listener that opens its own URL and a fixed preferred width for
 * the layout.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A completely static about menu with text and clickable website links.
/// </summary>
public class CreditsMenu : BackMenu
{
	[SerializeField] private Transform PnlCreditItems = null;
	[SerializeField] private Text PfbTxtCredit = null;
	[SerializeField] private Button PfbBtnCredit = null;

	//*********************************
	// Setup and Takedown
	//*********************************

	protected override void Awake()
	{
		// The back entry is registered before any items are built, as BackMenu expects.
		base.Awake();

		AddText(Crystal.Loc.Get("CredDes") + "\nAlex Rowan");
		AddButton("@arowan", "https://twitter.com/arowan", 120);

		AddText("\n" + Crystal.Loc.Get("CredArt") + "\nSam Fielding");
		AddText("\n" + Crystal.Loc.Get("CredAnim") + "\nJordan Pike");
		AddText("\n" + Crystal.Loc.Get("CredAud") + "\nCasey Marlow");
		AddButton("caseymarlowmusic.example", "http://www.caseymarlowmusic.example", 340);

		AddText("\nOopstacles\nCopyright (c) 2017\nExample Studio Pty Ltd");
		AddButton("examplestudio.example", "http://www.examplestudio.example", 220);

		AddText("\nExample Partner Pty Ltd");
		AddButton("examplepartner.example", "http://examplepartner.example", 170);

		AddText("\n");
	}

	private void AddText(string text)
	{
		GameObject go = Instantiate(PfbTxtCredit.gameObject);
		go.transform.SetParent(PnlCreditItems, false);

		Text txt = go.GetComponent<Text>();
		txt.text = text;
	}

	private void AddButton(string text, string link, int width)
	{
		GameObject go = Instantiate(PfbBtnCredit.gameObject);
		go.transform.SetParent(PnlCreditItems, false);

		Text txt = go.GetComponentInChildren<Text>();
		txt.text = text;

		Button btn = go.GetComponent<Button>();
		// The delegate captures this call's link parameter, so every button keeps its own URL.
		btn.onClick.AddListener(delegate { OpenLink(link); });

		LayoutElement le = go.GetComponent<LayoutElement>();
		le.preferredWidth = width;
	}

	private void OpenLink(string link)
	{
		Application.OpenURL(link);
	}
}
