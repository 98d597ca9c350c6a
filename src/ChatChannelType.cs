/*
 * Chat channel kinds, from Public at 0 to Rooms at 4.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public enum ChatChannelType {Public, Private, Group, Social, Rooms};
