// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode, set on renderers by the game.
using System;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}
