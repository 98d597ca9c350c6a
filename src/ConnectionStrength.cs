/*
 * Six strength grades ordered from Excellent at 0 to NotPlayable at 5.
 */
using UnityEngine;

public enum ConnectionStrength { Excellent, Good, Normal, Low, VeryLow, NotPlayable };
