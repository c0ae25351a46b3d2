/*
 * Activate only writes a log line, and IsAvailable always returns false.
 */
using UnityEngine;

public static class AvatarTrial
{
	public static void Activate()
	{
		Debug.Log("Launch Avatar Trial UI");
	}
	
	public static bool IsAvailable()
	{
		return false;
	}
}
