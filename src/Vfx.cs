/*
 * Holds shared effect prefabs. Init loads each one from the VFX folder under Resources into its
 * property, and callers instantiate copies from those properties. Every property is null until
 * Init runs, and calling Init again assigns all of them anew.
 */
using Crystal;
using UnityEngine;

public static class Vfx
{
	public static GameObject PfbBigBallHit { get; private set; }
	public static GameObject PfbConfetti { get; private set; }
	public static GameObject PfbDizzy { get; private set; }
	public static GameObject PfbFireCalm { get; private set; }
	public static GameObject PfbFireworks { get; private set; }
	public static GameObject PfbFireworkSingle { get; private set; }
	public static GameObject PfbFireworkTrail { get; private set; }
	public static GameObject PfbKnockoutHit { get; private set; }
	public static GameObject PfbObstacleBurst { get; private set; }
	public static GameObject PfbShield { get; private set; }
    public static GameObject PfbTeleport { get; private set; }

	public static void Init()
	{
		// Each path is relative to a Resources folder and matches the property name without its
		// Pfb prefix.
		PfbBigBallHit = Util.LoadResourceGO("VFX/BigBallHit");
		PfbConfetti = Util.LoadResourceGO("VFX/Confetti");
		PfbDizzy = Util.LoadResourceGO("VFX/Dizzy");
		PfbFireCalm = Util.LoadResourceGO("VFX/FireCalm");
		PfbFireworks = Util.LoadResourceGO("VFX/Fireworks");
		PfbFireworkSingle = Util.LoadResourceGO("VFX/FireworkSingle");
		PfbFireworkTrail = Util.LoadResourceGO("VFX/FireworkTrail");
		PfbKnockoutHit = Util.LoadResourceGO("VFX/KnockoutHit");
		PfbObstacleBurst = Util.LoadResourceGO("VFX/ObstacleBurst");
		PfbShield = Util.LoadResourceGO("VFX/Shield");
        PfbTeleport = Util.LoadResourceGO("VFX/Teleport");
	}
}
