// Internal helper of the PUN stand-in: delivers a callback by name to every live MonoBehaviour, as PUN does.
internal static class PhotonCallbacks
{
	/// <summary>
	/// Calls the method of that name (public or not, with no argument or the one given) on each live
	/// MonoBehaviour, the way the engine delivers its messages; an exception is logged as Unity does.
	/// </summary>
	internal static void Send(string methodName, object arg = null)
	{
		UnityEngine.MonoBehaviour[] behaviours = UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			if (behaviours[i] != null)
			{
				UnityEngine.EngineHost.Send(behaviours[i], methodName, arg);
			}
		}
	}
}
