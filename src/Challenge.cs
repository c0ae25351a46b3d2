/*
 * Runs the Challenge mode level ladder. It keeps a fixed table of levels, each with a list of
 * chunk entries that carry a ChunkRsc and a Diff, plus a cursor that hands those chunks out one at
 * a time. Init builds the table, hooks LevelStart and Reset to game events, and restores the saved
 * level index (ChallengeId) from PlayerPrefs, clamped to the table size. Callers pull chunks with
 * NextChunk and read the matching difficulty with CurrDiff. The cursor moves through a level's
 * chunks and then into the next level, and past the last level only ChallengeWin comes back.
 * ChallengeId changes only in LevelCompleted, which saves it, and Reset rewinds the cursor to it
 * on every restart.
 */
using UnityEngine;
using System;

using Crystal;

/// <summary>
/// Every member is static, so the whole program shares one level table, one cursor and one saved
/// position. Init has to run before anything else here. Until it does, Levels is null, and
/// Completed, NextChunk, CurrDiff and GetProgress all read it. The cursor (LevelId with ChunkId)
/// and the saved position (ChallengeId) are separate fields. The cursor can move ahead while chunks
/// are being served, and ChallengeId moves only through LevelCompleted. Reset is the only place
/// that copies one into the other.
/// </summary>
public static class Challenge
{
    /// <summary>
    /// Index into the current level's Chunks array for the chunk NextChunk handed out most
    /// recently. After Reset it holds ChunkInit (-1), meaning no chunk has been served yet.
    /// NextChunk always runs Increment before it reads the index, so its first read sees 0.
    /// CurrDiff reads the index without incrementing it. Calling CurrDiff straight after Reset
    /// would index Chunks at -1 and throw IndexOutOfRangeException. So the order is always
    /// NextChunk, then CurrDiff.
    /// </summary>
    private static int ChunkId;
	/// <summary>
	/// Starting value for ChunkId. It sits one below the first valid index so that the increment at
	/// the top of Increment lands on chunk 0. If it started at 0, the first NextChunk after a Reset
	/// would return a level's second chunk and skip its first.
	/// </summary>
	private const int ChunkInit = -1;

    /// <summary>
    /// Saved progress. It is the index into Levels of the level the player is on, which is also the
    /// count of levels already beaten. Init loads it from PlayerPrefs and clamps it to
    /// 0..Levels.Length, where Levels.Length means every level is beaten. Only LevelCompleted
    /// raises it, and always by exactly one. Reset copies it into LevelId. GetLogicalLevel and the
    /// challenge events show it one-based.
    /// </summary>
    private static int ChallengeId;

    /// <summary>
    /// Public constant with the value 10, for use by callers. In the table below, the entries that
    /// pass true as their first argument are tagged B1 to B50 in the trailing comments. They fall
    /// every ten indices, at 9, 19, 29 and so on up to 499.
    /// </summary>
    public const int Milestone = 10;

    /// <summary>
    /// The level table, indexed by level id. Only Init assigns it. Its Length also serves as the
    /// end marker. When LevelId or ChallengeId equals Levels.Length, the cursor or the save is past
    /// the last level, and Completed reads that as a finished challenge.
    /// </summary>
    public static CL[] Levels { get; private set; }

    /// <summary>
    /// The level the chunk cursor is in now. Reset sets it to ChallengeId. Increment raises it by
    /// one whenever ChunkId runs off the end of the current level's Chunks. During one run it can
    /// therefore move past ChallengeId into later levels without saving anything. Once it reaches
    /// Levels.Length, Increment pins it there, and Completed stays true until the next Reset.
    /// </summary>
    public static int LevelId { get; private set; }

    /// <summary>
    /// Shortcut to the level entry at the cursor. It indexes Levels with no bounds check, so
    /// reading it while Completed is true throws IndexOutOfRangeException. NextChunk, CurrDiff and
    /// Increment each test Completed before they touch it.
    /// </summary>
    private static CL Level
    {
        get
        {
            // LevelId is read on every access rather than cached. After Increment changes LevelId,
            // the next read of Level already returns the new level's entry, which NextChunk relies
            // on right after the increment.
            return Levels[LevelId];
        }
    }

    /// <summary>
    /// If LevelId is equal to the length of Levels array, we have 
    /// just gone past the end, which signifies finishing the challenge
    /// </summary>
    public static bool Completed { get { return LevelId >= Levels.Length; } }

	/// <summary>
	/// Builds the level table, subscribes to game events, restores saved progress, and then rewinds
	/// the cursor. The order matters. The clamp on the loaded ChallengeId reads Levels.Length, so
	/// the table must exist first. Reset must come last so that LevelId starts from the clamped
	/// value. The handlers are added with +=. A second call would add LevelStart and Reset again,
	/// so each would then run twice per event, and the call would also rebuild the table and reload
	/// progress.
	/// </summary>
	public static void Init()
	{
        // One entry per level, indexed by level id; the trailing comments number the entries 0 to
        // 499. Each CL is built from a bool and then a run of CC values. Each CC pairs a ChunkRsc
        // with a Diff of Easy, Med or Hard. The B-tagged entries pass true, and every entry as
        // written ends with a ChallengeWin chunk at Diff.Easy. ChallengeId is saved as a plain
        // index into this array. Inserting or removing entries shifts which level a saved player
        // resumes on. Shortening the array turns saved indices past the new end into a completed
        // challenge.
        Levels = new CL[]
		{
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //0 Learn left jumps

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //1 Practice right jumps

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //2 Learn low obstacles

			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //3 Learn tall obstacles

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //4 Practice 0 space two down bundle combo

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //5 Learn Fast STARS
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //6 Practice Fast Spinner job
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //7 Practice Fast Sweepers
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //8 Practice Fast Pillars

			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //9 B1

			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //10 Learn bouncepad

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //11 Learn one space two down bundle combo

			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //12 Practice obstacles out of bunny jumps

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //13 Practice crushers over hurdles(with set implemented the introduction of these STARS will be broken out for each skill)

			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //14 Practice spinner over hurdles/fast stars

			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //15 Practice hills and spinners
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //16 Practice one space two down bundles out of high obstacle jumps(learn slide mid air)

			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //17 Practice double spinners
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //18 Practice two space two down bundles out of high obstacle jumps

			new CL(true, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //19 B2

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //20 Airscreens
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //21 Airscreens/sliding practice
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //22 Combine bundle lane swap & tall barrier avoidance

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //23 Hurdles and fast STARS
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //24 Practice airscreens on top of taller bundles

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //25 Practice hurdle -> medium bundle
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //26 Hurdle -> big bundle
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //27 Pickin' up the pace on bundles and ducks/spinners

			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //28 Pickin' up the pace on fast obstacles/stars
			new CL(true, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //29 B3

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //30 Pickin' up the pace on bounce pads

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //31 Pickin' up the pace on tall barrier lanechange

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //32 Pickin' up the pace on airscreens

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //33 Pickin' up the pace on two down bundles
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //34 Pickin' up the pace on hurdles/big stars

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //35 Pickin' up the pace on sliding overhead/low obstacles

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //36 Pickin' up the pace on bounce pads/hurdles
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //37 Pickin' up the pace on bounce pads/airscreens
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //38 Pickin' up the pace on airscreens/low obstacle/stars

			new CL(true, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //39 B4

			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //40 Speed Obstacles with STARS
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //41 Speeding up on medium obstacles
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //42 Speeding up on hurdles
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //43 Practice hurdle -> taller bundle
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //44 Practice airscreens followed by low obstacle
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //45 Train stars into a small island

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //46 Practice a grouping of airscreens with some mid size gaps
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //47 Practice mid airscreens into tall bundle -> low obstacle_
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //48 Combine tall bundle with medium bundle, low obstacles, and hurdles
			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //49 B5
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //50 Introduce hopscotch

			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //51 Quad jumps with some small gaps

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //52 Practice lane change with low obstacle following high

			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //53 Practice hopscotch

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //54 Combine hurdles with hihg obstacles and lane changing

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //55 Practice double down bundles

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //56 Combine lane change into double down bundle / low obstacle

			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //57 Practice high obstacles from slow spinners

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //58 Practice hop scotch from fast low additions
			new CL(true, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //59 B6
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //60 Sloping STAR into Sweeper sloping STAR

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //61 Practice more lane changes
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //62 Practice both medium bundles back to back
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //63 Practice hopscotch
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //64 Practice two down bundles
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //65 Practice high obstacles with lane changes

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //66 Practice hurdles with hop scatch
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //67 Combine fast spinner and fast low obstacle
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //68 Sweeper sloping STAR into high jumps
			new CL(true, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //69 B7
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //70 Practice hurdles into lane changes
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //71 Practice hopscotch
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //72 Medium bundle into tall bundle spacing changes into hip high bundles
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //73 Tall spinner into medium bundle into low obstacle,group airscreens followed by high tall bundles
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //74 Medium spinners, small & large gaps
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //75 Medium hopscotch
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //76 Tall bundle to hurdle to hopscotch

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //77 Small stars attached to airscreens, followed by fast low obstacle 
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //78 Practice small STARS into fast sweeper, follwed by small stars into sweeper
			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //79 B8
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //80 Big airscreens followed by hopscotch, and hurdle & lane change
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //81 Medium hopscotch
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //82 Practice hurdles into fast stars/sweeper
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //83 Practice sweepers into big ass airscreens
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //84 Practice bundles into airscreens, slide under sweepers
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //85 Practice airscreens into taller bundle
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //86 Practice spinner into tall bundle with big ass airscreens
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //87 Practice airscreens on a real tall bundle
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //88 Practice airscreen directly on tall pillar
			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //89 B9
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //90 Practice airscreen on hopscotch bundle
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //91 Practice lane change into sweeper sloping into hurdle
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //92 Practice sweeper sloping into airscreens into spinner
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //93 Practice medium bundle into airscreens into tall pillar
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //94 Practice sweeper into hopscotch
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //95 Practice airscreens into hurdle into sweeper sloping
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //96 Practice double hurdle into spinner
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //97 Practice double airscreens on bounce pad into hurdle
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //98

			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //99 B10
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //100 Practice spinner pair slide over sweeper sloping into tall bundle

			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //101 Practice bundle cascade
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //102 Practice hopscotch into tall bundle, into airscreens
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //103 Practice hopscotch combos
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //104 Practice sweeper into tall pendulum
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //105 Practice sweeper into tall bundle
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //106 Practice sweeper alley into fast medium sweeper into tall bundle
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //107
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //108 Sweeper alley into bundle cascade into bundle
			new CL(true, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //109 B11

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //110
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //111
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //112
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //113
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //114
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //115
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //116
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //117
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //118
			new CL(true, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //119 B12

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //120
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //121
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //122
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //123
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //124
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //125
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //126
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //127
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //128
			new CL(true, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //129 B13

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //130
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //131
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //132
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //133
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //134
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //135
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //136
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //137
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //138
			new CL(true, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //139 B14

			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //140
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //141
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //142
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //143
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //144
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //145
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //146 Practice sweeper alley into two track medium pillars, into hurdles
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //147
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //148
			new CL(true, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //149 B15

			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //150
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //151
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //152
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //153
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //154
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //155
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //156
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //157
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //158
			new CL(true, new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //159 B16

			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //160
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //161
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //162
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //163
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //164
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //165
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //166
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //167
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //168
			new CL(true, new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //169 B17

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //170
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //171
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //172
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //173
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //174
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //175
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //176
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //177
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //178
			new CL(true, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //179 B18

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //180
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //181
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //182
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //183
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //184
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //185
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //186 Practice sweeper into lane change then spinner up path of tall pillar
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //187
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //188
			new CL(true, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //189 B19

			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //190
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //191
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //192
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //193
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //194
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //195
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //196
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //197
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //198
			new CL(true, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //199 B20

			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //200
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //201
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //202
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //203
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //204
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //205
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //206
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //207
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //208
			new CL(true, new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //209 B21

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //210
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //211
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //212
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //213
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //214
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //215
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //216
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //217
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //218
			new CL(true, new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //219 B22

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //220
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //221
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //222
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //223
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //224
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //225
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //226
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //227
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //228
			new CL(true, new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //229 B23

			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //230
			new CL(false, new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //231
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //232
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //233
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //234
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //235
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //236
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //237
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //238
			new CL(true, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //239 B24
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //240 Practice hurdle into medium bundle
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //241 Practice airscreen into spinner
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //242 Practice sweeper alley by itself
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //243
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //244
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //245
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //246
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //247
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //248
			new CL(true, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //249 B25

			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //250
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //251
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //252
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //253
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //254
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //255
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //256
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //257
			new CL(false, new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //258
			new CL(true, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //259 B26

			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //260
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //261
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //262
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //263
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //264
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //265
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //266
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //267
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //268
			new CL(true, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //269 B27

			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //270
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //271
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //272
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //273
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //274
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //275
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //276
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //277
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //278
			new CL(true, new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //279 B28

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //280
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //281
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //282
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //283
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //284
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //285
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //286
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //287
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //288
			new CL(true, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //289 B29

			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //290
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //291
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //292
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //293
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //294
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //295
			new CL(false, new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //296
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //297
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //298
			new CL(true, new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //299 B30

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //300
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //301
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //302
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //303
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //304
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //305
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //306
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //307
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //308
			new CL(true, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //309 B31

			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //310
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //311
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //312
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //313
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //314
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //315
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //316
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //317
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //318
			new CL(true, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //319 B32

			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //320
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //321
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //322
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //323
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //324
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //325
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //326
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //327
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //328
			new CL(true, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //329 B33

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //330
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //331
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //332
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //333
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //334
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //335
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //336 Practice series of lane changes
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //337
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //338
			new CL(true, new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //339 B34

			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //340
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //341
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //342 Practice (long smaller pillar step up, long boost, smaller pillar step down) while duck sliding
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //343 Practice a small step down at end of long medium pillar at low speed
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //344 Practice big airscreen height mixed with medium pillar
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //345 Practice sweeper alley in the air
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //346 Practice hopscotch into lane change into hurdle
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //347 Practice tall pillar into hopscotch into lane change into spinner
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //348 Practice medium bundles into medium pillar into hopscotch
			new CL(true, new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //349 B35

			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //350 Practice bundle cascade
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //351 Practice sliders
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //352 Practice bundle cascade
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //353 Practice sliders
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //354 Practice bundle cascade
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //355 Practice sliders into bundle cascade
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //356 Practice starting with bundle cascade into sliders
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //357 Practice highest stars
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //358 Practice hanbdful of bundle cascades
			new CL(true, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //359 B36
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //360 Practice bouncepad
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //361 Practice bounce pad and two down bundle
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //362 Practice two down bundle
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //363 Practice bouncepad
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //364 Practice bouncepad
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //365 Practice two down bundle and bouncepad
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //366 Practice two down bundle and bouncepad
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //367 Practice two down bundle with bounce pad modifiers
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //368 Practice two down bundle and bounce pad
			new CL(true, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //369 B37

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //370 Practice lane change
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //371 Practice lane changing between airscreens
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //372 Practice airscreens
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //373 Practice lane change
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //374 Practice airscreens
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //375 Practice airscreens
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //376 Lane change series
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //377 Airscreen into lane change series
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //378 Airscreen followed by lane changes
			new CL(true, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //379 B38

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //380 Practice sweepers and tall pillars
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //381 Practice tall pillars
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //382 Practice sweepers
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //383 Practice sweeper and tall pillar
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //384 Practice tall pillar
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //385 Practice sweeper
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //386 Practice series of tall pillars & sweepers
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //387 Practice tall pillar series
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //388 Practice series of sweepers
			new CL(true, new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //389 B39

			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //390
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //391
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //392
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //393
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //394
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //395
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //396
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.SpinCycle, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //397
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //398
			new CL(true, new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //399 B40

			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //400
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //401
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //402
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //403
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //404
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //405
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //406
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //407
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //408
			new CL(true, new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //409 B41

			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //410 Practice sliders
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //411 Practice hopscotch
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //412 Practice sliders
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //413 Practice long hopscotch
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //414 Practice sliders
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //415 Practice sliders and hopscotch
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //416 Practice medium hopscotch into sliders
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //417 Practice slider sweeper series
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //418 Practice sweeper/hopscotch combos
			new CL(true, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //419 B42

			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //420 Practice sweeper alley
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //421 Practice sweepers
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //422 Practice long sweeper alley
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //423 Practice sweepers
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //424 Practice sweeper alley
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //425 Practice sweepers
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //426
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //427
			new CL(false, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //428
			new CL(true, new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //429 B43

			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //430
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //431
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //432
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //433
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //434
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //435
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //436
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //437
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //438
			new CL(true, new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //439 B44

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //440
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //441
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //442
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //443
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //444
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //445
			new CL(false, new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.Dreadmill, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //446
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //447
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.PendulumRun, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.SpikePit, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //448
			new CL(true, new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.SpikePit, Diff.Hard), new CC(ChunkRsc.PendulumRun, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //449 B45

			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //450
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //451
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //452
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //453
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //454
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //455
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //456
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //457
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //458
			new CL(true, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //459 B46

			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //460
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //461
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //462
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //463
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //464
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //465
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //466
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //467
			new CL(false, new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //468
			new CL(true, new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //469 B47

			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //470
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //471
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //472
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //473
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //474
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //475
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //476
			new CL(false, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //477
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //478
			new CL(true, new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //479 B48

			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //480
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //481
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //482
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //483
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //484
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //485
			new CL(false, new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //486
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //487
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Med), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //488
			new CL(true, new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Hard), new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.SweeperAlley, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //489 B49

			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //490
			new CL(false, new CC(ChunkRsc.PendulumRun, Diff.Med), new CC(ChunkRsc.SpinCycle, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //491
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.TotemConga, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //492
			new CL(false, new CC(ChunkRsc.Sliders, Diff.Med), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //493
			new CL(false, new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.TotemCascade, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //494
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //495
			new CL(false, new CC(ChunkRsc.BigBalls, Diff.Easy), new CC(ChunkRsc.Crushers, Diff.Easy), new CC(ChunkRsc.SuckerPunch, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //496
			new CL(false, new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.SuckerPunch, Diff.Hard), new CC(ChunkRsc.TotemCascade, Diff.Med), new CC(ChunkRsc.TotemConga, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //497
			new CL(false, new CC(ChunkRsc.PendulumHop, Diff.Easy), new CC(ChunkRsc.Goalposts, Diff.Med), new CC(ChunkRsc.Crushers, Diff.Hard), new CC(ChunkRsc.SweeperRush, Diff.Easy), new CC(ChunkRsc.ChallengeWin, Diff.Easy)), //498
			new CL(true, new CC(ChunkRsc.TotemCascade, Diff.Hard), new CC(ChunkRsc.Sliders, Diff.Hard), new CC(ChunkRsc.Goalposts, Diff.Hard), new CC(ChunkRsc.BigBalls, Diff.Hard), new CC(ChunkRsc.SpinCycle, Diff.Hard), new CC(ChunkRsc.ChallengeWin, Diff.Easy)) //499 B50
		};

		// LevelStart runs on each OnGame event. LevelStart checks the game mode itself, so the
		// subscription is made whatever the mode.
		EventManager.OnGame += LevelStart;
		// Each OnRestart rewinds the cursor to the saved ChallengeId. Any move into later levels
		// made during the run that just ended is dropped. A level already recorded by
		// LevelCompleted is kept, because ChallengeId has already moved past it.
		EventManager.OnRestart += Reset;

        //Fetch saved progress

        ChallengeId = PlayerPrefs.HasKey("ffc15000") ? Crystal.Crypto.DecryptInt32(PlayerPrefs.GetString("ffc15000")) : 0;

        // This logs the value just read. PlayerPrefs holds it as a string under the key shown,
        // which is passed through Crystal.Crypto.DecryptInt32. A missing key gives 0, the first
        // level. The log comes before the clamp, so an out-of-range stored value shows up next to
        // the corrected one logged below.
        LogWrap.Log(LogCat.Game, "Challenge ID from disk is " + ChallengeId);

        // Clamp the loaded index into 0..Levels.Length. A stored value of -3, for example, becomes
        // 0.
        if(ChallengeId < 0)
        {
            // A negative index points at no level. Progress restarts at the first level, which
            // GetLogicalLevel reports as level 1.
            ChallengeId = 0;
        }
        else if(ChallengeId > Levels.Length) //ID is 1 past the end of array if challenge was completed
        {
            // A stored value above Levels.Length becomes Levels.Length, which Completed reads as a
            // beaten challenge. A value exactly equal to Levels.Length passes through unchanged,
            // since that is how a finished challenge is stored.
            ChallengeId = Levels.Length;
        }

        // Logged a second time so the clamped value can be compared with the raw one from the
        // first log line.
        LogWrap.Log(LogCat.Game, "Challenge ID after error checking is " + ChallengeId);
        
        //Reset for an in progress challenge
        Reset();
	}

	/// <summary>
	/// Moves the cursor back to the start of the saved level. It is called at the end of Init and
	/// on every OnRestart through the handler added in Init. It does not touch ChallengeId or
	/// PlayerPrefs, so a restart never loses or gains saved progress on its own. Afterwards
	/// NextChunk must run before CurrDiff, because ChunkId is left at -1.
	/// </summary>
	private static void Reset()
	{
        // Any levels the cursor crossed in the previous run are dropped here. For example, with
        // ChallengeId at 4 and LevelId at 6 after a long run, the next run starts again at level
        // 4.
        LevelId = ChallengeId;
		// Set one below the first index, so the increment inside the next NextChunk call lands on
		// chunk 0 of the saved level.
		ChunkId = ChunkInit;
	}

	/// <summary>
	/// Moves the cursor forward one chunk and rolls into the next level when the current one runs
	/// out. Take a level whose Chunks has length 2. ChunkId goes from -1 to 0, then to 1. On the
	/// third call it becomes 2, which is not below 2, so LevelId goes up by one and ChunkId
	/// restarts at 0. If that roll-over leaves LevelId equal to Levels.Length, Completed turns
	/// true, and NextChunk stops indexing and returns ChallengeWin.
	/// </summary>
	private static void Increment()
	{
        // The increment comes before any check, so ChunkId can briefly hold an index one past the
        // end of Chunks. The branches below either accept that value or set it back to 0.
        ChunkId++; //Increment chunk
		// Completed is checked before Level is read, because Level indexes Levels with no bounds
		// check and would throw once LevelId is at Levels.Length.
		if (Completed) //Player has already won but still playing?
        {
            // Holds LevelId at exactly Levels.Length. It is already at or above that value here,
            // so this keeps it on the end marker instead of leaving any larger value in place.
            LevelId = Levels.Length;
            // While the challenge is completed, ChunkId stays at 0, so repeated NextChunk calls
            // past the end do not keep growing it.
            ChunkId = 0;
        }
        else if (ChunkId >= Level.Chunks.Length)
        {
            // Roll into the next level. This changes only the cursor and saves nothing, and
            // ChallengeId stays where it was. It can set LevelId to Levels.Length, and the
            // Completed test in NextChunk picks that up right after.
            LevelId++;
            // Start the new level at its first chunk. NextChunk then reads Chunks[0], so each
            // level needs at least one chunk, and every entry in the table has two or more.
            ChunkId = 0;
        }
	}

	/// <summary>
	/// Returns the ChunkRsc of the next chunk to build and moves the cursor onto it, so each call
	/// uses up one chunk. Starting from Reset with ChallengeId 0, the first call returns
	/// Levels[0].Chunks[0].Rsc. Once level 0's chunks are used up, the next call returns
	/// Levels[1].Chunks[0].Rsc. After the last chunk of the last level, every call returns
	/// ChallengeWin. CurrDiff reads the same cursor, so it gives the difficulty of the chunk this
	/// method returned last.
	/// </summary>
	public static ChunkRsc NextChunk()
	{
        // ErrorNotSet is only a starting value. Both branches below overwrite it, so this method
        // never returns it.
        ChunkRsc chunk = ChunkRsc.ErrorNotSet;

        // Move first, then read. The chunk returned is the one at the new cursor position, which
        // is why Reset leaves ChunkId one below the first index.
        Increment();

		// Increment may have just rolled LevelId onto Levels.Length, so Completed is tested again
		// here before Level is indexed.
		if (!Completed)
		{
			// ChunkId is in range here. If it ran past Level.Chunks.Length, Increment moved to the
			// next level and set it back to 0.
			chunk = Level.Chunks[ChunkId].Rsc;
		}
		else
		{
			// Past the end of the table, the same ChallengeWin value is returned on every call, so
			// chunks keep coming after the final level.
			chunk = ChunkRsc.ChallengeWin;
		}

		// chunk always holds a value set by one of the two branches above.
		return chunk;
	}

	/// <summary>
	/// Returns the Diff stored with the chunk at the cursor, which is the chunk NextChunk returned
	/// last. It does not move the cursor, so repeated calls give the same answer. It needs
	/// NextChunk to have run since the last Reset, because ChunkId is -1 until then. Within a
	/// level, the closing ChallengeWin chunk reports the Easy listed in the table. Once Completed
	/// is true, this returns Diff.Med instead.
	/// </summary>
	public static Diff CurrDiff()
	{
		// Same guard as in NextChunk, because Level would throw once LevelId is at Levels.Length.
		if (!Completed)
		{
            // Dif of the chunk at the cursor. ChunkId must already be 0 or more, which the
            // Increment inside NextChunk ensures.
            return Level.Chunks[ChunkId].Dif;
		}
        else
        {
            return Diff.Med; //Victory letter
        }
    }

    /// <summary>
    /// One-based level number used for display and for challenge events. It follows saved progress,
    /// not the cursor, so it stays the same while the cursor moves ahead within a run. When
    /// ChallengeId is at Levels.Length, it returns Levels.Length + 1, so GetProgress uses
    /// Levels.Length instead whenever Completed is true.
    /// </summary>
    public static int GetLogicalLevel()
    {
        // ChallengeId is zero-based, so adding one gives the number players see. A fresh save with
        // no stored key loads 0 and reports level 1.
        return ChallengeId + 1;
    }

    /// <summary>
    /// Builds a "current/total" string. With Levels.Length N, ChallengeId 0 gives "1/N", and a
    /// completed challenge gives "N/N". Completed reads LevelId, while the other number comes from
    /// ChallengeId. So once the cursor has run past the final level in a run, the text reads "N/N"
    /// even if LevelCompleted has not yet raised ChallengeId to N.
    /// </summary>
    public static string GetProgress()
    {
        // {0} is filled with the current level, or with Levels.Length once Completed is true, and
        // {1} with Levels.Length. The Completed branch stops the first number from reading
        // Levels.Length + 1 when ChallengeId is on the end marker.
        return String.Format("{0}/{1}", Completed ? Levels.Length : GetLogicalLevel(), Levels.Length);
    }

    /// <summary>
    /// Handler for EventManager.OnGame, added in Init. It announces the start of a challenge level
    /// through FireChallenge, passing Chal.Start and the one-based level number. It is public, so
    /// it can also be called directly.
    /// </summary>
    public static void LevelStart()
    {
        // OnGame fires in every mode, so the announcement is limited to Challenge mode here. In
        // other modes this handler does nothing.
        if (Settings.Mode == GameMode.Challenge)
        {
            // The level number comes from ChallengeId, so replaying the same unbeaten level
            // announces the same number at each start.
            EventManager.FireChallenge(new ChallengeEventArgs(Chal.Start, GetLogicalLevel()));
        }
    }

    /// <summary>
    /// Records that the saved level is beaten. It announces this, raises ChallengeId by one, and
    /// writes the new value to PlayerPrefs under the key Init reads. LevelId and ChunkId are left
    /// alone, so the cursor moves to the new level only at the next Reset. If ChallengeId goes
    /// above Levels.Length, the clamp in Init brings it back to Levels.Length on the next load.
    /// </summary>
    public static void LevelCompleted()
	{
        //Player is not allowed to skip levels, so ChallengeId increments by one on victory
        EventManager.FireChallenge(new ChallengeEventArgs(Chal.Complete, GetLogicalLevel()));
		// The event above fires first, so it reports the level just finished. With ChallengeId at
		// 7, the event carries 8. ChallengeId then becomes 8, which GetLogicalLevel shows as 9.
		ChallengeId++;
        // Saved straight away, passed through Crystal.Crypto.EncryptInt32 and stored as a string
        // under the same key that Init reads back with DecryptInt32.
        PlayerPrefs.SetString("ffc15000", Crystal.Crypto.EncryptInt32(ChallengeId));
        // Logs the zero-based id, one lower than the level number GetLogicalLevel would show.
        LogWrap.Log(LogCat.Game, "Player has progressed to challenge ID " + ChallengeId);
    }

	/// <summary>
	/// Ends a challenge run with a knockout. It finds the player object by tag, fires both knockout
	/// events, and then pushes the ragdoll. It needs a GameObject tagged Player that has a
	/// PlayerRagdoll component. If FindWithTag finds none, it returns null and the GetComponent
	/// call fails. If the component is missing, the AddForce call fails. It does not change
	/// ChallengeId or the cursor.
	/// </summary>
	public static void LevelEnd()
	{
		//Have player ragdoll until screen deactivates
		PlayerRagdoll player = UnityEngine.GameObject.FindWithTag("Player").GetComponent<PlayerRagdoll>();

        // The plain knockout event fires first, then the detailed one carrying a reason string.
        EventManager.FireKnockout();
        // ToLower turns the reason into "challengeend", so listeners of the detailed event receive
        // that lowercase text.
        EventManager.FireKnockoutDetailed(new KnockoutEventArgs("ChallengeEnd".ToLower()));

		// Passes the vector (-250, 500, 0) to PlayerRagdoll.AddForce. Both knockout events have
		// already fired by the time this call is made.
		player.AddForce(new Vector3(-250f, 500f, 0f));
	}
}
