// Stand-in for Unity Analytics (UnityEngine.Analytics): keeps every custom event it is sent, for a test to read back.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	/// <summary>
	/// One custom event as it was sent: its name and a copy of its data.
	/// </summary>
	public class AnalyticsEvent
	{
		public AnalyticsEvent(string name, Dictionary<string, object> data)
		{
			Name = name;
			Data = data;
		}

		public string Name { get; private set; }

		public Dictionary<string, object> Data { get; private set; }
	}

	public static class Analytics
	{
		/// <summary>
		/// Every event sent, oldest first; a test may clear it.
		/// </summary>
		public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			lock (Events)
			{
				Events.Add(new AnalyticsEvent(customEventName, copy));
			}
			return AnalyticsResult.Ok;
		}
	}
}
