/*
 * Two game modes: Challenge is 0 and Levels is 1.
 */
using UnityEngine;

public enum GameMode { Challenge, Levels }
