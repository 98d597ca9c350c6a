/*
 * Static rewarded-video callbacks that other code subscribes to; each Fire method passes its flag
 * to the matching delegate.
 */
using System;

namespace AldaRex
{
	/// <summary>
	/// Rewarded-video events, the pattern of PhotonChat_Events.
	/// </summary>
	public class PR_AdsEvents
	{
		public static Action<bool> onCoinsRewarded;
		public static Action<bool> onRewardedVideoNotReady;
		public static Action<bool> onRewardedVideoCancelled;

		public static void FireRewardedVideoNotReadyEvent(bool val)
		{
			// Skipped with no subscribers, since invoking a null delegate would throw.
			if (onRewardedVideoNotReady != null)
			{
				onRewardedVideoNotReady(val);
			}
		}

		public static void FireRewardedVideoCancelledEvent(bool val)
		{
			if (onRewardedVideoCancelled != null)
			{
				onRewardedVideoCancelled(val);
			}
		}
	}
}
