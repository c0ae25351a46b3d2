/*
 * Builds the stats text once in Awake, one line per stat. Each line is a localized format string
 * filled with one value: totals, survival time, per-mode high scores and challenge progress.
 */
using Crystal;
using UnityEngine;
using UnityEngine.UI;

public class StatsMenu : BackMenu
{
    [SerializeField]
    private Text TxtStats;

    protected override void Awake()
    {
        base.Awake();

        // TotalTime is cast to int, which truncates: 125.9 shows as 125. Each high-score line
        // joins two localized strings into one format, so the placeholder may sit in either part.
        TxtStats.text = string.Format(Loc.Get("QJump"), Stats.TotalJump) +
            "\n" + string.Format(Loc.Get("QKO"), Stats.TotalKO) +
            "\n" + string.Format(Loc.Get("RewQ"), Stats.TotalQuest) +
            "\n" + string.Format(Loc.Get("Rew"), Stats.TotalReward) +
            "\n" + string.Format(Loc.Get("QRun"), Stats.TotalRun) +
            "\n" + string.Format(Loc.Get("QSurvive"), (int)Stats.TotalTime) +
            "\n" + string.Format(Loc.Get("QVictory"), Stats.TotalVictory) +
            "\n" + string.Format(Loc.Get("ModeEn") + " - " + Loc.Get("HighScore"), Score.GetHighScore(GameMode.Endless)) +
            "\n" + string.Format(Loc.Get("ModeSc") + " - " + Loc.Get("HighScore"), Score.GetHighScore(GameMode.Scream)) +
            "\n" + string.Format(Loc.Get("ModeCh") + " - " + Loc.Get("ChLevel"), Challenge.GetProgress());
    }
}
