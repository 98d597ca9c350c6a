using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;

/// <summary>
/// Extension methods over the JSON containers the game passes around: text to JObject, JArray,
/// Hashtable or ArrayList and back, the PR_Utility readers on JObject and Hashtable, and time
/// texts. Global so that files without "using AldaRex" see them too. Text that is not valid JSON
/// gives an empty container.
/// </summary>
public static class PR_Extensions
{
	#region string
	public static JObject toJObject(this string json)
	{
		try {
			return JObject.Parse(json);
		} catch (Exception) {
		}
		return new JObject();
	}

	public static JArray toJArrayList(this string json)
	{
		try {
			return JArray.Parse(json);
		} catch (Exception) {
		}
		return new JArray();
	}

	/// <summary>
	/// Objects become Hashtables and arrays ArrayLists, the MiniJSONL form.
	/// </summary>
	public static Hashtable toHashtable(this string json)
	{
		Hashtable h = ToPlain(ParseText(json)) as Hashtable;
		return h != null ? h : new Hashtable();
	}

	public static ArrayList toArrayList(this string json)
	{
		ArrayList a = ToPlain(ParseText(json)) as ArrayList;
		return a != null ? a : new ArrayList();
	}
	#endregion

	#region toJson
	public static string toJson(this IDictionary data)
	{
		return JsonConvert.SerializeObject(data);
	}

	public static string toJson(this IList data)
	{
		return JsonConvert.SerializeObject(data);
	}
	#endregion

	#region Lists
	public static List<string> toList(this ArrayList data)
	{
		return toList<string>(data);
	}

	/// <summary>
	/// Items of another type are converted when they can be (numbers to text and so on).
	/// </summary>
	public static List<T> toList<T>(this ArrayList data)
	{
		List<T> list = new List<T>();
		if (data == null) {
			return list;
		}
		foreach (object item in data) {
			if (item is T) {
				list.Add((T)item);
			} else if (item != null) {
				list.Add(JToken.FromObject(item).ToObject<T>());
			}
		}
		return list;
	}

	public static List<string> toList(this JArray data)
	{
		List<string> list = new List<string>();
		if (data == null) {
			return list;
		}
		foreach (JToken item in data) {
			list.Add(item.Type == JTokenType.String ? (string)item : item.ToString(Formatting.None));
		}
		return list;
	}
	#endregion

	#region JObject and Hashtable readers
	public static string ParseString(this JObject data, string key, bool bLog = true)
	{
		return PR_Utility.ParseString(data, key, bLog);
	}

	public static int ParseInt(this JObject data, string key)
	{
		return PR_Utility.ParseInt(data, key);
	}

	public static JObject ParseHashtable(this JObject data, string key)
	{
		return PR_Utility.ParseHashtable(data, key);
	}

	public static JArray ParseArray(this JObject data, string key)
	{
		return PR_Utility.ParseArray(data, key);
	}

	public static string ParseString(this Hashtable data, string key)
	{
		return PR_Utility.ParseString(data, key);
	}

	public static int ParseInt(this Hashtable data, string key)
	{
		return PR_Utility.ParseInt(data, key);
	}

	public static Hashtable toHashtable(this JObject data)
	{
		Hashtable h = ToPlain(data) as Hashtable;
		return h != null ? h : new Hashtable();
	}
	#endregion

	#region Time
	/// <summary>
	/// Seconds as "hh:mm:ss", with "Nd " in front when a day or more; below zero shows 00:00:00.
	/// </summary>
	public static string toHumanReadableTimeLeft(this int seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		if (span.Days > 0) {
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", span.Days, span.Hours, span.Minutes, span.Seconds);
		}
		return string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
	}

	/// <summary>
	/// The time left from now until the date.
	/// </summary>
	public static string toHumanReadableTimeLeft(this DateTime date)
	{
		DateTime now = date.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
		double seconds = (date - now).TotalSeconds;
		return toHumanReadableTimeLeft((int)Math.Min(int.MaxValue, Math.Max(0, seconds)));
	}

	/// <summary>
	/// PR_Utility.GetPrettyDate, with the time of day added when bShowTime is set.
	/// </summary>
	public static string toPrettyDate(this DateTime date, bool bShowTime)
	{
		string pretty = PR_Utility.GetPrettyDate(date);
		if (bShowTime) {
			pretty += " " + date.ToShortTimeString();
		}
		return pretty;
	}
	#endregion

	#region Helpers
	private static JToken ParseText(string json)
	{
		if (string.IsNullOrEmpty(json)) {
			return null;
		}
		try {
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			return JToken.ReadFrom(reader);
		} catch (Exception) {
		}
		return null;
	}

	private static object ToPlain(JToken token)
	{
		if (token == null) {
			return null;
		}
		if (token is JObject) {
			Hashtable h = new Hashtable();
			foreach (JProperty p in ((JObject)token).Properties()) {
				h[p.Name] = ToPlain(p.Value);
			}
			return h;
		}
		if (token is JArray) {
			ArrayList a = new ArrayList();
			foreach (JToken item in (JArray)token) {
				a.Add(ToPlain(item));
			}
			return a;
		}
		if (token is JValue) {
			return ((JValue)token).Value;
		}
		return null;
	}
	#endregion
}
