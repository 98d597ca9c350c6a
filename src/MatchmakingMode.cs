using UnityEngine;

/// <summary>
/// Backed by a byte; FillRoom is zero, so it is the default for an unset field.
/// </summary>
public enum MatchmakingMode : byte {
    FillRoom, // Keep filling a room, and start new rooms when they are full.
    SerialMatching, // Bring everyone into a room until some condition is fullfilled, then close the room; repeat.
    RandomMatching }; // A room gets entered even if no complete match is available. This is more casual and can work for public rooms. Variance in numbers and detail joined can be immense with this setting.
