// Part of the stand-in of the Unity engine: Analytics (events recorded in Engine.AnalyticsEvents), Networking.Match type, the IAP enum src reads.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5, InvalidData = 6, UnsupportedPlatform = 7 }

	public static class Analytics
	{
		public static bool enabled { get; set; } = true;
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, new Dictionary<string, object>()); }
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (!enabled) return AnalyticsResult.AnalyticsDisabled;
			StandIn.Engine.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData ?? new Dictionary<string, object>())));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Networking.Match
{
	public class MatchInfoSnapshot
	{
		public string name { get; protected set; }
		public int currentSize { get; protected set; }
		public int maxSize { get; protected set; }
		public bool isPrivate { get; protected set; }
	}
}

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
}
