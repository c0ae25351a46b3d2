// Stand-in for Unity's UnityEngine.Assertions namespace: the game only names it in an unused using, so its Assert
// class holds no members.
using System;

namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
