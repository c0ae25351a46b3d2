/*
 * Holds one quest at a time as static state (a goal type, progress, target and coin reward) and
 * keeps it in PlayerPrefs. Init loads the saved quest and saves it again on every restart event,
 * and Clear also saves at once. Refresh generates a random quest when none is active.
 * SetFixedDetails subscribes the one handler matching the goal, which counts progress and
 * unsubscribes itself when the target is reached. Quest reads Status, TextKey, RewardAmt and the
 * completion checks to drive its button.
 */
using UnityEngine;
using Crystal;

public static class QuestTracker
{
    // PlayerPrefKeys
    const string KeyGoal = "ffc50000";
    /// <summary>
    /// Together with the goal key, these values are saved and loaded as a set of encrypted
    /// integers.
    /// </summary>
    const string KeyProgress = "ffc50100";
    const string KeyRewardAmt = "ffc50200";
    const string KeyTarget = "ffc50300";

    // Quest goal types
    enum QuestGoal
    {
        Jump,
        KO,
        Run,
        Victory
    };
    /// <summary>
    /// The current goal; its default, Jump, is also what Clear stores.
    /// </summary>
    static QuestGoal Goal;

    // Fixed data
    public static string TextKey
    { get; private set; }

    // Random data
    public static int Progress
    { get; private set; }
    /// <summary>
    /// A Target of 0 or less means no quest is active.
    /// </summary>
    public static int Target
    { get; private set; }

    /// <summary>
    /// Current target for localised value replacement.
    /// </summary>
    public static string Status
    { get { return Progress + "/" + Target; } }
    public static int RewardAmt
    { get; private set; }

    /// <summary>
    /// Retrieve persistent player data on boot
    /// </summary>
    public static void Init()
    {
        // Loads before subscribing, so the first restart event saves the loaded quest.
        GetFromDisk();

        // Persist on controller shutdown triggered by restart
        EventManager.OnRestart += StoreToDisk;
    }

    static void GetFromDisk()
    {
        // Any missing key resets the whole quest instead of loading a partial one.
        if (!PlayerPrefs.HasKey(KeyGoal) || !PlayerPrefs.HasKey(KeyProgress) || !PlayerPrefs.HasKey(KeyTarget) || !PlayerPrefs.HasKey(KeyRewardAmt))
        { Clear(); }
        else
        {
            // Fixed values are always calculated, and can be different between iterations
            Goal = PlayerPrefs.HasKey(KeyGoal) ? (QuestGoal)Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGoal)) : default(QuestGoal);
            Progress = PlayerPrefs.HasKey(KeyProgress) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyProgress)) : -1;
            Target = PlayerPrefs.HasKey(KeyTarget) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyTarget)) : 0;
            RewardAmt = PlayerPrefs.HasKey(KeyRewardAmt) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyRewardAmt)) : 0;

            // TextKey is not stored, so it is rebuilt from the goal here, and the handler is
            // subscribed again if the quest is still incomplete.
            SetFixedDetails();
        }

        Log();
    }

    static void StoreToDisk()
    {
        // Writes all four values, including cleared ones.
        PlayerPrefs.SetString(KeyGoal, Crypto.EncryptInt32((int)Goal));
        PlayerPrefs.SetString(KeyProgress, Crypto.EncryptInt32(Progress));
        PlayerPrefs.SetString(KeyTarget, Crypto.EncryptInt32(Target));
        PlayerPrefs.SetString(KeyRewardAmt, Crypto.EncryptInt32(RewardAmt));
    }

    /// <summary>
    /// Log current quest state
    /// </summary>
    static void Log()
    {
        LogWrap.LogFormat(LogCat.Game, "Quest: Goal '{0}', Status {1}, RewardAmt {2}, TextKey '{3}'", Goal.ToString(), Status, RewardAmt, TextKey);
    }

    public static bool IsActive()
    {
        // False after Clear, when Target is 0.
        return Target > 0;
    }

    public static bool IsComplete()
    {
        // After Clear, Progress is -1 and Target 0, so a cleared quest never counts as complete.
        return Progress >= Target;
    }

    /// <summary>
    /// Reset data after quest complete
    /// </summary>
    public static void Clear()
    {
        Goal = default(QuestGoal);
        TextKey = string.Empty;
        // -1 rather than 0 keeps IsComplete false, since 0 >= 0 would hold.
        Progress = -1;
        Target = 0;
        RewardAmt = 0;

        // Saved at once, so a claimed quest stays cleared even without a restart event.
        StoreToDisk();
    }

    /// <summary>
    /// Refresh active quest
    /// </summary>
    public static void Refresh()
    {
        // An active quest is kept as it is; only a cleared or never-set one is replaced.
        if (Target <= 0)
        {
            // Integer Random.Range excludes the count, so each of the four goals can be drawn.
            Goal = (QuestGoal)Random.Range(0, System.Enum.GetValues(typeof(QuestGoal)).Length);
            Progress = 0;

            // Random details come first because SetFixedDetails checks IsComplete; with Target
            // still 0 and Progress 0 the quest would look complete and no handler would be added.
            SetRandomDetails();
            SetFixedDetails();

            Log();
        }
    }

    /// <summary>
    /// Wire up listeners
    /// </summary>
    static void SetFixedDetails()
    {
        switch (Goal)
        {
            case QuestGoal.Jump:
                TextKey = "QJump";

                // Handlers are added only for unfinished quests, and each one removes itself on
                // completion.
                if (!IsComplete())
                { EventManager.OnJump += OnJump; }
                break;

            case QuestGoal.KO:
                TextKey = "QKO";

                if (!IsComplete())
                { EventManager.OnKnockout += OnKO; }
                break;

            case QuestGoal.Run:
                TextKey = "QRun";

                if (!IsComplete())
                { EventManager.OnScore += OnScore; }
                break;

            case QuestGoal.Victory:
                TextKey = "QVictory";

                if (!IsComplete())
                { EventManager.OnVictory += OnVictory; }
                break;
        }
    }

    static void SetRandomDetails()
    {
        switch (Goal)
        {
            case QuestGoal.Jump:
                // Random.Range(6, 30) gives 6 to 29 jumps, passed through Util.RoundUp with a step
                // of 5; the reward is five coins per jump.
                Target = Util.RoundUp(Random.Range(6, 30), 5);
                RewardAmt = Util.RoundUp(Target * 5, 10);
                break;

            case QuestGoal.KO:
                // 3 to 5 knockouts at 25 coins each, i.e. 75, 100 or 125 before rounding.
                Target = Random.Range(3, 6);
                RewardAmt = Util.RoundUp(Target * 25, 10);
                break;

            case QuestGoal.Run:
                // 51 to 299 points before Util.RoundUp with a step of 50.
                Target = Util.RoundUp(Random.Range(51, 300), 50);
                // Integer division gives half a coin per point, with fractions dropped.
                RewardAmt = Util.RoundUp(Target / 2, 10);
                break;

            case QuestGoal.Victory:
                // 5 to 15 victories at 10 coins each.
                Target = Random.Range(5, 16);
                RewardAmt = Util.RoundUp(Target * 10, 10);
                break;
        }
    }

    /// <summary>
    /// Check for complete
    /// </summary>
    static void OnJump()
    {
        Progress++;

        if (IsComplete())
        {
            EventManager.OnJump -= OnJump;
            ClampProgress();
        }
    }

    static void OnKO()
    {
        Progress++;

        if (IsComplete())
        {
            EventManager.OnKnockout -= OnKO;
            ClampProgress();
        }
    }

    static void OnScore(ScoreEventArgs e)
    {
        // One score event can overshoot, e.g. 140 plus 25 against a target of 150 gives 165, which
        // ClampProgress cuts back to 150.
        Progress += e.Score;

        if (IsComplete())
        {
            EventManager.OnScore -= OnScore;
            ClampProgress();
        }
    }

    static void OnVictory()
    {
        Progress++;

        if (IsComplete())
        {
            EventManager.OnVictory -= OnVictory;
            ClampProgress();
        }
    }

    static void ClampProgress()
    {
        // Keeps Status at no more than Target over Target, such as 150/150.
        if (Progress > Target)
        { Progress = Target; }
    }
}
