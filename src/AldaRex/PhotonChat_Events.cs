/*
 * Relays chat notifications (connection, disconnection, chat state, channel subscribe and
 * unsubscribe, and message updates) through public static Action fields. Any code subscribes to a
 * field, and the matching Fire method invokes it with the given value. Each Fire method skips the
 * call when no handler is attached, so an event fired before anyone subscribes is dropped.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon.Chat;
using PhotonChatUI;

namespace AldaRex
{
    public class PhotonChat_Events
    {
        /// <summary>
        /// These fields are public, so any code can assign them directly: += keeps earlier
        /// subscribers, while = replaces all of them.
        /// </summary>
        public static Action<bool> onPhotonChatConnected;
        public static Action<bool> onPhotonChatDisconnected;
        public static Action<ChatState> onChatStateChanged;
        /// <summary>
        /// Senders and messages travel as two arrays passed through unchanged in a single call, so
        /// handlers receive them exactly as the caller built them.
        /// </summary>
        public static Action<string[], object[]> onUpdateMessages;
        public static Action<ChatChannel> onChannelSubscribed;
        public static Action<ChatChannel> onChannelUnsubscribed;

        public static void FireConnectedEvent(bool val)
        {
            if (onPhotonChatConnected != null)
            {
                onPhotonChatConnected(val);
            }
        }

        public static void FireDisconnectedEvent(bool val)
        {
            if (onPhotonChatDisconnected != null)
            {
                onPhotonChatDisconnected(val);
            }
        }

        public static void FireChatStateChangeEvent(ChatState val)
        {
            if (onChatStateChanged != null)
            {
                onChatStateChanged(val);
            }
        }

        public static void FireChannelSubscribed(ChatChannel val)
        {
            if (onChannelSubscribed != null)
            {
                onChannelSubscribed(val);
            }
        }

        public static void FireChannelUnsubscribed(ChatChannel val)
        {
            if (onChannelUnsubscribed != null)
            {
                onChannelUnsubscribed(val);
            }
        }

        public static void FireUpdateMessagesEvent(string[] senders, object[] messages)
        {
            if (onUpdateMessages != null)
            {
                onUpdateMessages(senders, messages);
            }
        }
    }
}
