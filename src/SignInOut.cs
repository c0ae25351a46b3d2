using Action = System.Action;
using IEnumerator = System.Collections.IEnumerator;
using UnityEngine;
using UnityEngine.UI;
using LocText = Crystal.LocText;

public class SignInOut : MonoBehaviour
{
	[SerializeField] private Button BtnSign;
	[SerializeField] private Image ImgSign;
	[SerializeField] private LocText LocSign;
	[SerializeField] private Sprite SprAos;

	private const string KeySignIn = "SignIn";
	private const string KeySignOut = "SignOut";
	private const string KeyWait = "Wait";

	public const float LockTimeLong = 3.0f;
	public const float LockTimeShort = 0.333f;

	private void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			ImgSign.sprite = SprAos;
		}

		Refresh();
	}

	/// <summary>
	/// The button is removed where social is unsupported, and on iOS once signed in, since it
	/// offers no sign-out there. Otherwise it shows sign-out when signed in, else sign-in.
	/// </summary>
	private void Refresh()
	{
		if (!SocialManager.IsSupported)
		{
			Destroy(gameObject);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer && SocialManager.IsAuth)
		{
			Destroy(gameObject);
		}
		else
		{
			if (SocialManager.IsAuth)
			{
				LocSign.SetKey(KeySignOut);
			}
			else
			{
				LocSign.SetKey(KeySignIn);
			}
		}
	}

	public void ClkSign()
	{
		BtnSign.interactable = false;

		// The label key is the only record of which action is pending. It is "Wait" while locked,
		// but the button is then not interactable.
		if (LocSign.GetKey().Equals(KeySignIn))
		{
			SocialManager.Authenticate();
		}
		else
		{
			SocialManager.Signout();
		}

		// The button stays locked for 3 seconds to give the async auth time to finish before
		// Refresh reads IsAuth.
		StartCoroutine(WaitToRefresh(LockTimeLong));
	}

	private IEnumerator WaitToRefresh(float timer)
	{
		LocSign.SetKey(KeyWait);
		yield return new WaitForSeconds(timer);
		Refresh();
		BtnSign.interactable = true;
	}
}
