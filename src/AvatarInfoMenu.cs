using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A modal menu triggered by the Avatar Button or a BtnBack containing information about the active Avatar.
/// </summary>
public class AvatarInfoMenu : BackMenu
{
	/// <summary>
	/// Object displaying the Avatar's information image.
	/// </summary>
	[SerializeField] private Image ImgInfo = null;

	/// <summary>
	/// Object displaying the Avatar's information as text.
	/// </summary>
	[SerializeField] private Text TxtInfo = null;

	/// <summary>
	/// Object responsible for opening a URL when clicked.
	/// </summary>
	[SerializeField] private GameObject BtnLink = null;

	/// <summary>
	/// Object responsible for resizing to the size of the contained content.
	/// </summary>
	[SerializeField] private LayoutElement PnlLink = null;

	/// <summary>
	/// Image on the linking button showing the app store badge.
	/// </summary>
	[SerializeField] private Image ImgAppStore = null;

	/// <summary>
	/// Fallback sprite for Android.
	/// </summary>
	[SerializeField] private Sprite SprDefaultAos = null;

	/// <summary>
	/// Fallback sprite for iOS.
	/// </summary>
	[SerializeField] private Sprite SprDefaultIos = null;

	/// <summary>
	/// Definition of the Avatar.
	/// </summary>
	private AvatarDef Def = null;

	//*********************************
	// Setup and Takedown
	//*********************************

	protected override void Awake()
	{
		base.Awake();

		// AvatarInfoMenu shows either localised text or a banner image, never both, and offers a
		// store link only when the avatar has one.
		Def = Avatars.GetActiveDefinition();

		// An empty lookup result means the avatar has no info text, so its banner named after the
		// avatar is loaded instead.
		string loc = Crystal.Loc.Get(Def.Info);

        // Avatars with a localizable information text.
        if (!string.IsNullOrEmpty(loc))
		{
			TxtInfo.gameObject.SetActive(true);

			Crystal.LocText loct = TxtInfo.gameObject.AddComponent<Crystal.LocText>();
			loct.SetKey(Def.Info);
		}
        // Avatars with a banner image as it's information image.
        else
		{
			ImgInfo.gameObject.SetActive(true);

            // Load the Avatar's banner image.
			Sprite spr = Crystal.Util.LoadResourceSprite("AvatarInfo/" + Def.Name);
			ImgInfo.sprite = spr;
		}

        // Avatars without an additional download link.
		if(string.IsNullOrEmpty(Def.GetLink()))
		{
			BtnLink.SetActive(false);
			// Without the link button the panel keeps a minimum height of 55 so the layout does
			// not collapse.
			PnlLink.minHeight = 55;
		}
		else
		{
			ImgAppStore.sprite = GetSprite();
		}
	}

	public void Deactivate()
	{
		Destroy(gameObject);
	}

	public void ClkLink()
	{
		string link = Def.GetLink();

		// An empty link is never opened, even if this is invoked while the button is hidden.
		if(!string.IsNullOrEmpty(link))
		{
			Application.OpenURL(link);
		}
	}

	private Sprite GetSprite()
	{
		Sprite spr = null;

        // Load the app store badge for the current language.
		if (Application.platform == RuntimePlatform.Android)
		{
			spr = Crystal.Util.LoadResourceSprite("AppStoreAos-" + Crystal.Loc.GetLanguage());
		}
		else
		{
			spr = Crystal.Util.LoadResourceSprite("AppStoreIos-" + Crystal.Loc.GetLanguage());
		}

        // Not every language has its own badge.
		if (spr == null)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				spr = SprDefaultAos;
			}
			else
			{
				spr = SprDefaultIos;
			}
		}

		return spr;
	}
}
