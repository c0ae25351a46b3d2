// Stand-in for the NoodlePermissionGranter plug-in (Android runtime permissions): every request is denied unless a test arms the answer.
using System;
using UnityEngine;

public class NoodlePermissionGranter : MonoBehaviour
{
	/// <summary>
	/// Answers each request: true when granted.
	/// </summary>
	public static event Action<bool> PermissionRequestCallback;

	private static bool GrantAnswer;

	/// <summary>
	/// Test hook: every later request is answered with granted (true) or denied (false, the default)
	/// until armed again, as a device keeps the user's choice.
	/// </summary>
	public static void ArmGrant(bool granted)
	{
		GrantAnswer = granted;
	}

	/// <summary>
	/// Asks for a permission and answers PermissionRequestCallback at once. The permission is the
	/// game's own enum, taken as any enum value.
	/// </summary>
	public static void GrantPermission(Enum permission)
	{
		Action<bool> callback = PermissionRequestCallback;
		if (callback != null)
		{
			callback(GrantAnswer);
		}
	}
}
