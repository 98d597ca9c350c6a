/*
 * Two config kinds, Game and IAP; Max equals 2, their count.
 */
using UnityEngine;

public enum ConfigType { Game, IAP, Max }
