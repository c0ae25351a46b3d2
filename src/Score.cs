/*
 * Shows the current run's score as the player's distance to the right of the origin. On knockout
 * it checks the score against a plausibility limit and keeps a per-mode best, encrypted in
 * PlayerPrefs. It reports new bests to a leaderboard and plays the top-left tween. Start turns
 * scoring on only for modes that ModeValid accepts, and also starts a coroutine that places one 3D
 * marker near the stored best. Knockout and revive events toggle Track, which Update checks before
 * refreshing the text each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LogWrap = Crystal.LogWrap;
using Crypto = Crystal.Crypto;
using LocText = Crystal.LocText;
using TweenCollection = Crystal.TweenCollection;

public class Score : MonoBehaviour
{
	/// <summary>
	/// The player's x position, clamped so that being left of the origin scores 0. It is also 0
	/// when the player reference is null.
	/// </summary>
	private float ScoreReal { get { return PlayerTfm == null ? 0 : Mathf.Max(0, PlayerTfm.position.x); } }
	/// <summary>
	/// The cast truncates, and ScoreReal is never negative, so this is the floor: 12.9 scores 12.
	/// </summary>
	private int ScoreRounded { get { return (int)ScoreReal; } }
	private Transform PlayerTfm;

	private Text TxtScore;
	[SerializeField] private Text TxtHighScore;
	[SerializeField] private LocText LocHighScore;
	/// <summary>
	/// Set by Activate and cleared by Deactivate; Update refreshes the text only while it is true.
	/// </summary>
	private bool Track;
	/// <summary>
	/// Holds every marker spawned by Draw3d, so Clear3d can destroy them all when this component is
	/// destroyed.
	/// </summary>
	private List<Score3d> ScoreMarkers = new List<Score3d>();
	[SerializeField] private Score3d PfbScore3d;

	[SerializeField] private TweenCollection TopLeftTween;

	/// <summary>
	/// Only these modes show a live score and keep a high score; Start collapses the score layout
	/// for any other mode.
	/// </summary>
	public static bool ModeValid { get { return Settings.Mode == GameMode.Endless || Settings.Mode == GameMode.Scream || Settings.Mode == GameMode.Versus; } }

	private void Awake()
	{
		PlayerTfm = GameObject.FindWithTag("Player").transform;
		TxtScore = GetComponent<Text>();
		TxtScore.text = "0";
	}

	private void OnEnable()
	{
		EventManager.OnKnockout += Deactivate;
		EventManager.OnRevive += OnRevive;
	}

	private void OnDisable()
	{
		EventManager.OnKnockout -= Deactivate;
		EventManager.OnRevive -= OnRevive;
	}

	private void OnDestroy()
	{
		Clear3d();
	}

	private void Activate()
	{
		TxtHighScore.gameObject.SetActive(false);
		Track = true;
	}

	private void Deactivate()
	{
		Track = false;

		if (ModeValid)
		{
			// Editor-only log. The same check below still decides, in every build, whether the
			// score can become a high score.
			if (Application.isEditor && !IsValidScore())
			{
				LogWrap.LogErrorFormat("Invalid score: Score {0}, Time {1}", ScoreRounded, Stats.LastTime);
			}

			// Both sides read live values. A score that fails IsValidScore is never saved, even if
			// it beats the stored best.
			bool newHigh = IsValidScore() && ScoreRounded > GetHighScore();

			if (newHigh)
			{
				SaveHighScore(ScoreRounded);

				// Only Scream has its own leaderboard here. Endless and Versus bests both go to
				// the endless leaderboard, although SaveHighScore stores them under separate keys.
				if (Settings.Mode == GameMode.Scream)
				{
					SocialManager.ReportLeaderboard("LEADERBOARD_ID_SCREAM", ScoreRounded);
				}
				else
				{
					SocialManager.ReportLeaderboard("LEADERBOARD_ID_ENDLESS", ScoreRounded);
				}
			}

			TxtHighScore.gameObject.SetActive(true);
			// Read after the save, so a best set on this run shows immediately.
			LocHighScore.SetVars(GetHighScore());

			if (newHigh)
			{
				TopLeftTween.RunTweenLoops();
			}
			else
			{
				TopLeftTween.RunTweenOuts();
			}
		}

		// Fired on every knockout, whether or not the mode keeps scores.
		EventManager.FireScore(new ScoreEventArgs(ScoreRounded));
	}

	private void Start()
	{
		if (ModeValid)
		{
			StartCoroutine(TrackPlayer());
			Activate();
		}
		else
		{
			// With no score in this mode, both layout heights go to zero so the hidden labels take
			// no space.
			TxtHighScore.GetComponent<LayoutElement>().minHeight = 0;
			GetComponent<LayoutElement>().minHeight = 0;
		}
	}

	private void Update()
	{
		if (Track)
		{
			TxtScore.text = ScoreRounded.ToString();
		}
	}

	private void OnRevive()
	{
		if (ModeValid)
		{
			TopLeftTween.StopTweenLoops();
			TopLeftTween.RunTweenIns();
			Activate();
		}
	}

	private bool IsValidScore()
	{
		// Caps the score at four units per unit of Stats.LastTime. For example, with LastTime 10
		// any score above 40 is rejected.
		return ScoreReal <= Stats.LastTime * 4;
	}

	public static int GetHighScore()
	{
		return GetHighScore(Settings.Mode);
	}

	/// <summary>
	/// Scream and Versus each have their own key, and every other mode shares the third key. A
	/// missing key yields 0.
	/// </summary>
	public static int GetHighScore(GameMode m)
	{
		if (m == GameMode.Scream)
		{
			return PlayerPrefs.HasKey("ffc31010") ?
				Crypto.DecryptInt32(PlayerPrefs.GetString("ffc31010")) : 0;
		}
		else if (m == GameMode.Versus)
		{
			return PlayerPrefs.HasKey("ffc31020") ?
				Crypto.DecryptInt32(PlayerPrefs.GetString("ffc31020")) : 0;
		}
		else
		{
			return PlayerPrefs.HasKey("ffc31000") ?
				Crypto.DecryptInt32(PlayerPrefs.GetString("ffc31000")) : 0;
		}
	}

	/// <summary>
	/// Must use the same key per mode as GetHighScore, or saved bests would not be read back.
	/// </summary>
	private void SaveHighScore(int score)
	{
		if (Settings.Mode == GameMode.Scream)
		{
			PlayerPrefs.SetString("ffc31010", Crypto.EncryptInt32(score));
		}
		else if (Settings.Mode == GameMode.Versus)
		{
			PlayerPrefs.SetString("ffc31020", Crypto.EncryptInt32(score));
		}
		else
		{
			PlayerPrefs.SetString("ffc31000", Crypto.EncryptInt32(score));
		}
	}

	/// <summary>
	/// Reads the best once, so a best saved later in the run is not reflected. The marker appears
	/// when the score comes within 24 of the best: with a best of 100 it is drawn once the score
	/// reaches 77. Bests of 9 or less never get a marker, and the loop keeps yielding every frame.
	/// </summary>
	private IEnumerator TrackPlayer()
	{
		bool marked = false;
		int plrHighScore = GetHighScore();
		float offset = 24;

		while (!marked)
		{
			if (plrHighScore > 9 && ScoreRounded > plrHighScore - offset)
			{
				Draw3d(plrHighScore);
				marked = true;
			}

			yield return null;
		}
	}

	private void Draw3d(int score)
	{
		Score3d marker = Instantiate(PfbScore3d).GetComponent<Score3d>();
		marker.Set(score);
		ScoreMarkers.Add(marker);
	}

	private void Draw3d(string friend, int score)
	{
		Score3d marker = Instantiate(PfbScore3d).GetComponent<Score3d>();
		marker.Set(friend, score);
		ScoreMarkers.Add(marker);
	}

	private void Clear3d()
	{
		// A destroyed marker compares equal to null under Unity's overloaded operator, so markers
		// that are already gone are skipped.
		for (int i = 0; i < ScoreMarkers.Count; i++)
		{
			if (ScoreMarkers[i] != null)
			{
				Destroy(ScoreMarkers[i].gameObject);
			}
		}

		ScoreMarkers.Clear();
	}
}
