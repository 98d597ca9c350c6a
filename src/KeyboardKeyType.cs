/*
 * Six keyboard key kinds, from Keys at 0 to Enter at 5.
 */
using UnityEngine;

public enum KeyboardKeyType { Keys, Shift, Delete, Language, Spacebar, Enter}
