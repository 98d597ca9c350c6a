// Small replacement of the community "PlayerPrefsX" (ArrayPrefs2) script, over PlayerPrefs: a bool is kept as
// the int 1 or 0, an array as a JSON array in a string, each under the key given. A missing array reads as empty.
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name) == 1;
	}

	static void SetArray<T>(string key, T[] array)
	{
		PlayerPrefs.SetString(key, JsonConvert.SerializeObject(array));
	}

	static T[] GetArray<T>(string key)
	{
		string text = PlayerPrefs.GetString(key);
		return string.IsNullOrEmpty(text) ? new T[0] : JsonConvert.DeserializeObject<T[]>(text);
	}

	public static void SetIntArray(string key, int[] intArray) { SetArray(key, intArray); }
	public static void SetFloatArray(string key, float[] floatArray) { SetArray(key, floatArray); }
	public static void SetStringArray(string key, string[] stringArray) { SetArray(key, stringArray); }
	public static void SetBoolArray(string key, bool[] boolArray) { SetArray(key, boolArray); }

	public static int[] GetIntArray(string key) { return GetArray<int>(key); }
	public static float[] GetFloatArray(string key) { return GetArray<float>(key); }
	public static string[] GetStringArray(string key) { return GetArray<string>(key); }
	public static bool[] GetBoolArray(string key) { return GetArray<bool>(key); }
}
