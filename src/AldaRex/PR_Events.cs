/*
 * Static Action fields carry the events for the whole game, and each Fire method passes its
 * argument to the current field value only after checking that it is not null, so firing with no
 * subscribers does nothing. Invocation is synchronous: every subscriber runs on the caller's
 * thread, in the order it was added, before the Fire method returns, and an exception from one
 * stops the ones after it. Because the fields are static, a subscription outlives scene loads
 * until it is removed with -=. FireAndroidPermissionCallback differs from the others: it turns the
 * plugin's JSON text into a list before raising its event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AldaRex
{
	/// <summary>
	/// Game-wide event hub: static delegates that screens subscribe to in OnEnable and remove in
	/// OnDisable, and Fire methods that call them when anyone listens. Same pattern as
	/// PhotonChat_Events.
	/// </summary>
	public class PR_Events
	{
		/// <summary>
		/// These are public fields, not C# events, so any code can assign with = and drop every
		/// other subscriber, or invoke the delegates directly.
		/// </summary>
		public static Action<bool> onUserRegistered;
		public static Action<bool> onUserAuthorised;
		public static Action<bool> onUserRefresh;
		public static Action<bool> onCancelledLogin;
		public static Action<bool> onUserPublishedPermission;
		public static Action<bool> onPlayerRefresh;
		public static Action<bool> onPlayerRefreshFailed;
		public static Action<bool> onDashboardRefresh;
		public static Action<bool> onAppUpgraded;
		public static Action<bool> onConfigurationsLoaded;
		public static Action<ServerType> onServerChanged;
		public static Action<int> onNotificationsUpdated;
		public static Action<string> onPhoneVerified;
		public static Action<string> onVerificationCodeReceived;
		public static Action<string> onSMSReceived;
		public static Action<string> onSMSSent;
		public static Action<Hashtable> ResumedURLSchemeEvent;
		public static Action<PR_Clan> onClanInfoUpdated;
		public static Action<Sprite> onClanLogoChanged;
		public static Action<bool> auctionCreated;
		public static Action<bool> auctionBid;
		public static Action<bool> chatChannelDisconnected;
		public static Action<bool> onInviteAccepted;
		public static Action<ChatMessage> onRequestReplied;
		public static Action<int> onRotateWheelCompleted;
		/// <summary>
		/// This event carries the parsed list, not the raw text the Fire method receives.
		/// </summary>
		public static Action<List<AndroidPermissionRequestResult>> OnAndroidPermissionCallback;

		public static void FireUserRegisteredEvent(bool val)
		{
			if (onUserRegistered != null)
			{
				onUserRegistered(val);
			}
		}

		public static void FireUserAuthorisedEvent(bool val)
		{
			if (onUserAuthorised != null)
			{
				onUserAuthorised(val);
			}
		}

		public static void FireUserRefreshEvent(bool reloadFriends)
		{
			if (onUserRefresh != null)
			{
				onUserRefresh(reloadFriends);
			}
		}

		public static void FireOnCancelledLogin(bool val)
		{
			if (onCancelledLogin != null)
			{
				onCancelledLogin(val);
			}
		}

		public static void FireUserPublishedPermissionEvent(bool val)
		{
			if (onUserPublishedPermission != null)
			{
				onUserPublishedPermission(val);
			}
		}

		/// <summary>
		/// Calling this with no argument sends true to the subscribers.
		/// </summary>
		public static void FirePlayerRefreshEvent(bool val = true)
		{
			if (onPlayerRefresh != null)
			{
				onPlayerRefresh(val);
			}
		}

		public static void FirePlayerRefreshFailedEvent(bool val)
		{
			if (onPlayerRefreshFailed != null)
			{
				onPlayerRefreshFailed(val);
			}
		}

		public static void FireConfigurationsLoaded(bool val)
		{
			if (onConfigurationsLoaded != null)
			{
				onConfigurationsLoaded(val);
			}
		}

		public static void FireOnServerChanged(ServerType val)
		{
			if (onServerChanged != null)
			{
				onServerChanged(val);
			}
		}

		public static void FireNotificationsUpdated(int val)
		{
			if (onNotificationsUpdated != null)
			{
				onNotificationsUpdated(val);
			}
		}

		public static void FirePhoneVerifiedEvent(string val)
		{
			if (onPhoneVerified != null)
			{
				onPhoneVerified(val);
			}
		}

		public static void FireVerificationCodeReceivedEvent(string val)
		{
			if (onVerificationCodeReceived != null)
			{
				onVerificationCodeReceived(val);
			}
		}

		public static void FireSMSReceivedEvent(string val)
		{
			if (onSMSReceived != null)
			{
				onSMSReceived(val);
			}
		}

		public static void FireSMSSentEvent(string val)
		{
			if (onSMSSent != null)
			{
				onSMSSent(val);
			}
		}

		public static void FireClanInfoUpdated(PR_Clan val)
		{
			if (onClanInfoUpdated != null)
			{
				onClanInfoUpdated(val);
			}
		}

		public static void FireClanLogoChanged(Sprite val)
		{
			if (onClanLogoChanged != null)
			{
				onClanLogoChanged(val);
			}
		}

		public static void FireAuctionCreatedEvent(bool val)
		{
			if (auctionCreated != null)
			{
				auctionCreated(val);
			}
		}

		public static void FireAuctionBidEvent(bool val)
		{
			if (auctionBid != null)
			{
				auctionBid(val);
			}
		}

		public static void FireInviteAccepted(bool val)
		{
			if (onInviteAccepted != null)
			{
				onInviteAccepted(val);
			}
		}

		public static void FireRequestReplied(ChatMessage val)
		{
			if (onRequestReplied != null)
			{
				onRequestReplied(val);
			}
		}

		public static void FireRotateWheelCompletedEvent(int val)
		{
			if (onRotateWheelCompleted != null)
			{
				onRotateWheelCompleted(val);
			}
		}

		/// <summary>
		/// The Android plugin sends the results as a JSON array of {Permission, RawStatus,
		/// NeverAskAgain}; text that does not parse gives an empty list.
		/// </summary>
		public static void FireAndroidPermissionCallback(string val)
		{
			// Starts null so that a failed parse and JSON whose value is null both reach the same
			// fallback below.
			List<AndroidPermissionRequestResult> results = null;
			// JsonConvert throws on malformed text and on a null string, and the empty catch
			// swallows either, so "not json" ends as an empty list through the fallback while "[]"
			// parses to an empty list directly.
			try
			{
				results = JsonConvert.DeserializeObject<List<AndroidPermissionRequestResult>>(val);
			}
			catch (Exception)
			{
			}

			if (results == null)
			{
				results = new List<AndroidPermissionRequestResult>();
			}

			// Because of the fallback, subscribers always receive a list, possibly empty, never
			// null.
			if (OnAndroidPermissionCallback != null)
			{
				OnAndroidPermissionCallback(results);
			}
		}
	}
}
