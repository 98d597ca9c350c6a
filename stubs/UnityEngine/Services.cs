// Part of the stand-in of the Unity engine: Analytics (events recorded in Engine.AnalyticsEvents), Networking.Match type, the IAP enum src reads.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }

	public static class Analytics
	{
		// Recorded in Engine.AnalyticsEvents; nothing is sent.
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StandIn.Engine.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData ?? new Dictionary<string, object>())));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Networking.Match
{
	public class MatchInfoSnapshot { }
}

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
}
