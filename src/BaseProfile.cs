/*
 * Static helpers over Unity PlayerPrefs and the PlayerPrefsX array extension that read, overwrite
 * or increment single values and whole int, float, string and bool arrays by key. Each write is
 * followed by PlayerPrefs.Save, so the change is flushed at once rather than at quit. The
 * per-index setters read the whole stored array, change one slot and write it all back. The
 * Get*ArrayIndex readers create and save a zero-filled array the first time a missing key is read.
 */
using UnityEngine;
using AldaRex;
using System;

public class BaseProfile : MonoBehaviour {

	/// <summary>
	/// Loads the full array, replaces one slot and writes it all back; index must lie inside the
	/// stored array's length, or the indexer throws before anything is saved.
	/// </summary>
	public static void SetIntArrayValueWithIndex(string key, int index, int val)
	{
		int[] arr = PlayerPrefsX.GetIntArray(key);
		arr[index] = val;
		PlayerPrefsX.SetIntArray(key, arr);
		PlayerPrefs.Save();
		
	}

	public static void AddToIntArrayValueWithIndex(string key, int index, int val)
	{
		int[] arr = PlayerPrefsX.GetIntArray(key);
		// -1 is a reset marker, not a decrement: a slot holding 7 becomes 0, while val 3 would
		// make it 10.
		if(val==-1)
			arr[index]=0;
		else
			arr[index] += val;

		PlayerPrefsX.SetIntArray(key, arr);
		PlayerPrefs.Save();
		
	}

	public static void SetFloatArrayValueWithIndex(string key, int index, int val)
	{
		float[] arr = PlayerPrefsX.GetFloatArray(key);

		// The int val is widened to float; -1 again means store 0.
		if (val==-1)
			arr[index] = 0;
		else
			arr[index] = val;

		PlayerPrefsX.SetFloatArray(key, arr);
		PlayerPrefs.Save();
		
	}	
	
	public static void AddToFloatArrayValueWithIndex(string key, int index, int val)
	{
		// Same read-add-write as the int version, applied to the float array.
		float[] arr = PlayerPrefsX.GetFloatArray(key);

		if (val==-1)
			arr[index] = 0;
		else
			arr[index] += val;

		PlayerPrefsX.SetFloatArray(key, arr);
		PlayerPrefs.Save();
		
	}

	public static void SetStringArrayValueWithIndex(string key, int index, string val)
	{
		string[] arr = PlayerPrefsX.GetStringArray(key);


		if (val == string.Empty)
			arr [index] = string.Empty;
		else
			arr [index] = val;

		PlayerPrefsX.SetStringArray(key, arr);
		PlayerPrefs.Save();
		
	}

	/// <summary>
	/// Whole-array writers replace whatever was stored under the key, whatever its previous length.
	/// </summary>
	public static void SetStringArrayValue(string key, string[] values)
	{
		PlayerPrefsX.SetStringArray(key, values);
		PlayerPrefs.Save();
		
	}

	public static void SetIntArrayValue(string key, int[] values)
	{
		PlayerPrefsX.SetIntArray(key, values);
		PlayerPrefs.Save();
		
	}

	public static void SetFloatArrayValue(string key, float[] values)
	{
		PlayerPrefsX.SetFloatArray(key, values);
		PlayerPrefs.Save();

	}

	public static void SetBoolArrayValue(string key, bool[] values)
	{
		PlayerPrefsX.SetBoolArray(key, values);
		PlayerPrefs.Save();
		
	}

	public static void SetStringValue(string key, string value)
	{
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}
	
	
	public static void SetIntValue(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}
	
	public static void SetFloatValue(string key, float value)
	{
		PlayerPrefs.SetFloat (key, value);
		PlayerPrefs.Save ();
	}

	public static void SetBoolValue(string key, bool value)
	{
		PlayerPrefsX.SetBool (key, value);
		PlayerPrefs.Save ();
	}
	
	public static void AddIntValue(string key, int value)
	{
		// A missing key reads as 0 from PlayerPrefs.GetInt, so the first add stores the value
		// itself.
		var iValue = PlayerPrefs.GetInt (key);
		iValue += value;
		PlayerPrefs.SetInt (key, iValue);
		PlayerPrefs.Save ();
	}
	
	public static void AddFloatValue(string key, float value)
	{
		var fValue = PlayerPrefs.GetFloat (key);
		fValue += value;
		PlayerPrefs.SetFloat (key, fValue);
		PlayerPrefs.Save ();
	}
	
	
	public static string GetStringValue(string key)
	{
		// Each getter checks HasKey first and returns an empty string, 0 or false for a missing
		// key without writing anything.
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefs.GetString (key);
		else
			return string.Empty;
	}
	
	public static float GetFloatValue(string key)
	{
		if (PlayerPrefs.HasKey (key))
		return PlayerPrefs.GetFloat (key);
		else
			return 0f;
	}
	
	public static int GetIntValue(string key)
	{
		if (PlayerPrefs.HasKey (key))
		return PlayerPrefs.GetInt (key);
		else
			return 0;
	}

	public static bool GetBoolValue(string key)
	{
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefsX.GetBool (key);
		else
			return false;
	}


	public static string GetStringArrayIndex(string key, int index)
	{
		// When the key is missing, a ten-slot array is saved under it and an empty string is
		// returned, so later per-index setters on this key have slots 0 to 9 to write.
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefsX.GetStringArray (key) [index];
		else {
			string[] newArray = new string[10];
			// create empty array once if pref is not set
			SetStringArrayValue(key, newArray);
			Debug.LogWarning("String array not existed and creating one now");
				return string.Empty;
		}
	}

	public static int GetIntArrayIndex(string key, int index)
	{
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefsX.GetIntArray (key) [index];
		else {
			// Numeric and bool arrays are created with 50 zeroed slots, and index is not checked
			// against that size.
			int[] newArray = new int[50];
			// create empty array once if pref is not set
			SetIntArrayValue(key, newArray);
			Debug.LogWarning("Integer array not existed and creating one now");
			return 0;
		}
	}

	public static float GetFloatArrayIndex(string key, int index)
	{
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefsX.GetFloatArray (key) [index];
		else {
			float[] newArray = new float[50];
			// create empty array once if pref is not set
			SetFloatArrayValue(key, newArray);
			Debug.LogWarning("Float array not existed and creating one now");
			return 0;
		}
	}

	public static bool GetBoolArrayIndex(string key, int index)
	{
		if (PlayerPrefs.HasKey (key))
			return PlayerPrefsX.GetBoolArray (key) [index];
		else {
			// Unlike the other three readers, this path logs no warning.
			bool[] newArray = new bool[50];
			// create empty array once if pref is not set
			SetBoolArrayValue(key, newArray);
			return false;
		}
	}
}
