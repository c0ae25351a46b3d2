/*
 * Maps the current difficulty to a band of random values. In challenge mode, Curr comes from the
 * challenge; otherwise it comes from how many chunks stream 0 has loaded. The public RandHigh and
 * RandLow overloads pass Curr to private versions, which draw from the upper half, the whole range
 * or the lower half of min to max. Test logs sample draws for each difficulty.
 */
using UnityEngine;
using System;

public static class Difficulty {
	// Constants
	const int StreamId = 0;

	// Properties
	static int ChunkTotal {
		// Stream 0 must already have an entry in LevelStream.ChunkTotal, or the dictionary indexer
		// throws.
		get { return LevelStream.ChunkTotal[StreamId]; }
	}
	const int ChunkThreshold1 = 3;
	const int ChunkThreshold2 = 3 + 3;
	public static Diff Curr {
		get {
			switch(Settings.Mode) {
				case GameMode.Challenge: return Challenge.CurrDiff();
				// Outside challenge mode, more than 6 chunks gives Hard and more than 3 gives Med:
				// a total of 3 is Easy, 4 is Med and 7 is Hard.
				default: return (ChunkTotal > ChunkThreshold2) ? Diff.Hard : (ChunkTotal > ChunkThreshold1) ? Diff.Med : Diff.Easy;
			}
		}
	}

	// Methods - Public
	public static int RandHigh (int min, int max) {
		return RandHigh(min, max, Curr);
	}
	public static float RandHigh (float min, float max) {
		return RandHigh(min, max, Curr);
	}
	public static int RandLow (int min, int max) {
		return RandLow(min, max, Curr);
	}
	public static float RandLow (float min, float max) {
		return RandLow(min, max, Curr);
	}
	// Methods - Private
	static int RandHigh (int min, int max, Diff diff) {
		// Hard draws from the upper half, Med from the whole range and Easy from the lower half.
		// For (100, 300) the half point is 100 + 200 / 2 = 200, so Hard gives 200 to 299 and Easy
		// gives 100 to 199, because the int max is exclusive.
		return (diff == Diff.Hard) ? UnityEngine.Random.Range(min + ((max-min) / 2), max) : (diff == Diff.Med) ? UnityEngine.Random.Range(min, max) : UnityEngine.Random.Range(min, min + ((max-min) / 2));
	}
	static float RandHigh (float min, float max, Diff diff) {
		// The float half point is exact: (3, 7) splits at 5, and the float Range can return either
		// bound.
		return (diff == Diff.Hard) ? UnityEngine.Random.Range(min + ((max-min) / 2f), max) : (diff == Diff.Med) ? UnityEngine.Random.Range(min, max) : UnityEngine.Random.Range(min, min + ((max-min) / 2f));
	}
	static int RandLow (int min, int max, Diff diff) {
		// Mirrors RandHigh: Hard takes the lower half and Easy the upper half, so a harder game
		// pushes the value toward min.
		return (diff == Diff.Hard) ? UnityEngine.Random.Range(min, min + ((max-min) / 2)) : (diff == Diff.Med) ? UnityEngine.Random.Range(min, max) : UnityEngine.Random.Range(min + ((max-min) / 2), max);
	}
	static float RandLow (float min, float max, Diff diff) {
		return (diff == Diff.Hard) ? UnityEngine.Random.Range(min, min + ((max-min) / 2f)) : (diff == Diff.Med) ? UnityEngine.Random.Range(min, max) : UnityEngine.Random.Range(min + ((max-min) / 2f), max);
	}
	// Tests
	public static void Test () {
		// Repeated rows draw the same range several times to show the spread; each TestRand call
		// logs every row for every Diff value.
		int[][] ints = { new int[]{0, 0}, new int[]{0, 1}, new int[]{0, 2}, new int[]{0, 3}, new int[]{0,4}, new int[]{3, 3}, new int[]{3, 4}, new int[]{3, 5}, new int[]{3, 6}, new int[]{3, 7}, new int[]{100, 300}, new int[]{100, 300}, new int[]{100, 300}, new int[]{100, 300}, new int[]{100, 300} };
		float[][] floats = { new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{0f, 1f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{3f, 7f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f}, new float[]{100f, 300f} };
		TestRand(ints, true);
		TestRand(floats, true);
		TestRand(ints, false);
		TestRand(floats, false);
	}
	static void TestRand (int[][] ints, bool high) {
		Crystal.LogWrap logWrap = new Crystal.LogWrap(Crystal.LogCat.Game);
		logWrap.AppendFormat("Difficulty.TestRand{0} (int)", (high) ? "High" : "Low");
		foreach(Diff diff in Enum.GetValues(typeof(Diff))) {
			for(int i = 0; i < ints.Length; i++) {
				int a = ints[i][0];
				int b = ints[i][1];
				logWrap.AppendFormat("\n Rand ({0}, {1}, {2}) = {3}", a, b, diff.ToString(), (high) ? RandHigh(a, b, diff) : RandLow(a, b, diff));
			}
		}
		logWrap.Output();
	}
	static void TestRand (float[][] floats, bool high) {
		Crystal.LogWrap logWrap = new Crystal.LogWrap(Crystal.LogCat.Game);
		logWrap.AppendFormat("Difficulty.TestRand{0} (float)", (high) ? "High" : "Low");
		foreach(Diff diff in Enum.GetValues(typeof(Diff))) {
			for(int i = 0; i < floats.Length; i++) {
				float c = floats[i][0];
				float d = floats[i][1];
				logWrap.AppendFormat("\n Rand ({0}, {1}, {2}) = {3}", c, d, diff.ToString(), (high) ? RandHigh(c, d, diff) : RandLow(c, d, diff));
			}
		}
		logWrap.Output();
	}
}
