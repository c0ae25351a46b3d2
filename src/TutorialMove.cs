/*
 * Shows the move tutorial: a modal message the first time, then a blinking hint icon until the
 * player moves, at which point the object destroys itself. The message's done flag is kept in
 * PlayerPrefs under a key chosen by game mode, and the static Autorun flag is raised for a short
 * time after start.
 */
using System.Collections;
using Crystal;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMove : MonoBehaviour
{
	#region Fields
	public const string TuteMoveTitle = "TuteMoveTitle";

	[SerializeField] private Sprite SprFinger;
	[SerializeField] private Sprite SprFingerTap;
	[SerializeField] private Sprite SprInhale;
	[SerializeField] private Sprite SprExhale;

	[SerializeField] private float AnimTime = 0.5f;

	private Image ImgTute;
	private AudioSource AudSrc;

	private const float AutorunTime = 1.5f;
	#endregion

	#region Properties
	public static bool Autorun { get; private set; }
	public static string TuteMoveBody { get { return (Settings.Mode == GameMode.Scream) ? "TuteMoveSc" : (XInput.IsPressure() ? "TuteMove3D" : "TuteMove"); } }
	public static string TuteKey { get { return (Settings.Mode == GameMode.Scream) ? KeyGame.TuteMoveSc : KeyGame.TuteMove; } }
	public static bool IsMsgDone { get; private set; }
	#endregion

	#region Methods
	public static void Init()
	{
		// On the second launch the standard move tutorial flag is cleared, so its message shows
		// once more.
		if (Stats.TotalLaunch == 2)
			PlayerPrefs.SetInt(KeyGame.TuteMove, 0);
	}

	private void Awake()
	{
		ImgTute = GetComponent<Image>();
		ImgTute.sprite = GetPassive();
		AudSrc = GetComponent<AudioSource>();
		AudSrc.volume = 0.55f;
		
		// A missing key reads as 0, so the message counts as not yet shown.
		IsMsgDone = System.Convert.ToBoolean(PlayerPrefs.GetInt(TuteKey));
	}

	private void OnEnable()
	{
		EventManager.OnModalMsgClosed += ModalMsgClosed;
	}

	private void OnDisable()
	{
		EventManager.OnModalMsgClosed -= ModalMsgClosed;
	}

	private void Deactivate()
	{
		Autorun = false;
		IsMsgDone = true;
		Destroy(gameObject);
	}

	private IEnumerator Start()
	{
		if (IsMsgDone)
			StartCoroutine(AnimateIcon());
		else
			EventManager.FireModalMsg(new ModalMsgEventArgs(true, TuteMoveTitle, TuteMoveBody, ModalMsgId.TuteMove));

		// Autorun stays true for AutorunTime seconds unless Deactivate clears it first.
		Autorun = true;
		yield return new WaitForSeconds(AutorunTime);
		Autorun = false;
	}

	private void Update()
	{
		// Outside scream mode, a single held input that is not on the GUI ends the tutorial even
		// before the message is closed; scream and debug input end it only after the message is
		// done.
		if ((Settings.Mode != GameMode.Scream && !XInput.IsGuiSelected() && XInput.HeldCount() == 1)
			|| (Settings.Mode == GameMode.Scream && Scream.IsAboveThreshold() && IsMsgDone)
			|| (DebugInput.IsMove && IsMsgDone)
		)
		{
			Deactivate();
		}
	}

	private void ModalMsgClosed(ModalMsgClosedEventArgs e)
	{
		if (e.Id == ModalMsgId.TuteMove)
		{
			IsMsgDone = true;
			PlayerPrefs.SetInt(TuteKey, System.Convert.ToInt32(IsMsgDone));
			StartCoroutine(AnimateIcon());
		}
	}

	private IEnumerator AnimateIcon()
	{
		// Sound plays only when the icon switches to the active sprite after three seconds; with
		// AnimTime 0.5 and a passive start, it switches to active at 0.5, 1.5, 2.5 and 3.5 s, so
		// the first sound comes near 3.5 s.
		var iconActive = ImgTute.sprite == GetActive();
		var startTime = Time.time;
		while (isActiveAndEnabled)
		{
			yield return new WaitForSeconds(AnimTime);
			if (iconActive)
				ImgTute.sprite = GetPassive();
			else
			{
				ImgTute.sprite = GetActive();
				if (Time.time > startTime + 3f)
					AudioWrap.Play(AudCat.Sfx, AudSrc, AudSrc.clip);
			}
			iconActive = !iconActive;
		}
	}

	private Sprite GetActive()
	{
		return (Settings.Mode == GameMode.Scream) ? SprExhale : SprFingerTap;
	}

	private Sprite GetPassive()
	{
		return (Settings.Mode == GameMode.Scream) ? SprInhale : SprFinger;
	}
	#endregion
}
