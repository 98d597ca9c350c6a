/*
 * Keyboard layouts: English, and Myanmar in Zawgyi or Unicode encoding.
 */
using UnityEngine;

public enum KeyboardLanguage { English, MMZawGyi, MMUnicode }
