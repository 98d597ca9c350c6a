using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// Null-safe readers for the server's JSON (JObject), MiniJSONL tables (Hashtable) and Facebook
	/// dictionaries. A missing container or key, a null value or a value of another type gives the
	/// reader's default (empty string, 0, false, DateTime.MinValue, an empty object or list), so
	/// models can read any reply without checks.
	/// </summary>
	public static class PR_Utility
	{
		#region JObject
		/// <summary>
		/// Numbers and booleans are given as text; objects and arrays give an empty string. The last
		/// flag is passed as false by callers reading keys that may be absent; it does not change
		/// the result.
		/// </summary>
		public static string ParseString(JObject data, string key, bool bLog = true)
		{
			return ToStringValue(GetToken(data, key));
		}

		public static int ParseInt(JObject data, string key)
		{
			return (int)ToDoubleValue(GetToken(data, key));
		}

		public static double ParseDouble(JObject data, string key)
		{
			return ToDoubleValue(GetToken(data, key));
		}

		public static float ParseFloat(JObject data, string key)
		{
			return (float)ToDoubleValue(GetToken(data, key));
		}

		public static bool ParseBool(JObject data, string key)
		{
			return ToBoolValue(GetToken(data, key));
		}

		/// <summary>
		/// Reads an ISO date string, a JSON date or a Mongo {"$date": ...} object.
		/// </summary>
		public static DateTime ParseDate(JObject data, string key)
		{
			return ToDateValue(GetToken(data, key));
		}

		/// <summary>
		/// Gives the inner object itself (not a copy), or a new empty JObject.
		/// </summary>
		public static JObject ParseHashtable(JObject data, string key)
		{
			JObject obj = GetToken(data, key) as JObject;
			return obj != null ? obj : new JObject();
		}

		public static JArray ParseArray(JObject data, string key)
		{
			JArray arr = GetToken(data, key) as JArray;
			return arr != null ? arr : new JArray();
		}

		/// <summary>
		/// Callers always pass 0 as the third value; nothing shows it changing the result.
		/// </summary>
		public static JArray ParseArray(JObject data, string key, int index)
		{
			return ParseArray(data, key);
		}
		#endregion

		#region Hashtable
		public static string ParseString(Hashtable data, string key)
		{
			return ToStringValue(GetValue(data, key));
		}

		public static int ParseInt(Hashtable data, string key)
		{
			return (int)ToDoubleValue(GetValue(data, key));
		}

		public static double ParseDouble(Hashtable data, string key)
		{
			return ToDoubleValue(GetValue(data, key));
		}

		public static float ParseFloat(Hashtable data, string key)
		{
			return (float)ToDoubleValue(GetValue(data, key));
		}

		public static bool ParseBool(Hashtable data, string key)
		{
			return ToBoolValue(GetValue(data, key));
		}

		public static DateTime ParseDate(Hashtable data, string key)
		{
			return ToDateValue(GetValue(data, key));
		}

		/// <summary>
		/// A nested dictionary or JObject is copied into a Hashtable; anything else gives a new
		/// empty Hashtable.
		/// </summary>
		public static Hashtable ParseHashtable(Hashtable data, string key)
		{
			return ToHashtableValue(GetValue(data, key));
		}

		public static ArrayList ParseArrayList(Hashtable data, string key)
		{
			object val = GetValue(data, key);
			if (val is ArrayList) {
				return (ArrayList)val;
			}
			if (val is JArray) {
				return ((JArray)val).ToObject<ArrayList>();
			}
			if (val is IList) {
				return new ArrayList((IList)val);
			}
			return new ArrayList();
		}
		#endregion

		#region Dictionary
		public static string ParseString(Dictionary<string, object> data, string key)
		{
			return ToStringValue(GetValue(data, key));
		}

		public static Hashtable ParseHashtable(Dictionary<string, object> data, string key)
		{
			return ToHashtableValue(GetValue(data, key));
		}
		#endregion

		/// <summary>
		/// Parses a date saved with DateTime.ToString() (current culture) or in ISO form;
		/// DateTime.MinValue when empty or not a date.
		/// </summary>
		public static DateTime ParseDateFromString(string strDate)
		{
			DateTime dt;
			if (!string.IsNullOrEmpty(strDate)) {
				if (DateTime.TryParse(strDate, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) {
					return dt;
				}
				if (DateTime.TryParse(strDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt)) {
					return dt;
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// How long ago the date was, in words: "just now", "5 minutes ago", "yesterday",
		/// "3 days ago"; older than a month gives the short date.
		/// </summary>
		public static string GetPrettyDate(DateTime date)
		{
			TimeSpan span = DateTime.Now.Subtract(date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date);
			int dayDiff = (int)span.TotalDays;
			int secDiff = (int)span.TotalSeconds;

			if (dayDiff < 0 || dayDiff >= 31) {
				return date.ToShortDateString();
			}

			if (dayDiff == 0) {
				if (secDiff < 60) {
					return "just now";
				}
				if (secDiff < 120) {
					return "1 minute ago";
				}
				if (secDiff < 3600) {
					return string.Format("{0} minutes ago", secDiff / 60);
				}
				if (secDiff < 7200) {
					return "1 hour ago";
				}
				return string.Format("{0} hours ago", secDiff / 3600);
			}

			if (dayDiff == 1) {
				return "yesterday";
			}
			if (dayDiff < 7) {
				return string.Format("{0} days ago", dayDiff);
			}
			return string.Format("{0} weeks ago", (int)Math.Ceiling((double)dayDiff / 7));
		}

		/// <summary>
		/// Cuts the text to maxLength characters and marks the cut with "..".
		/// </summary>
		public static string CutoutString(string text, int maxLength)
		{
			if (string.IsNullOrEmpty(text) || text.Length <= maxLength) {
				return text == null ? string.Empty : text;
			}
			return text.Substring(0, maxLength) + "..";
		}

		/// <summary>
		/// Turns escaped line breaks and tabs from the server ("\\n", "\\t") into real ones for
		/// display.
		/// </summary>
		public static string EncodeString(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				return string.Empty;
			}
			return text.Replace("\\n", "\n").Replace("\\t", "\t");
		}

		public static bool IsValidEmailAddress(string email)
		{
			if (string.IsNullOrEmpty(email)) {
				return false;
			}
			return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		#region Helpers
		private static JToken GetToken(JObject data, string key)
		{
			if (data == null || key == null) {
				return null;
			}
			JToken token = data[key];
			if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined) {
				return null;
			}
			return token;
		}

		private static object GetValue(Hashtable data, string key)
		{
			if (data == null || key == null || !data.ContainsKey(key)) {
				return null;
			}
			return data[key];
		}

		private static object GetValue(Dictionary<string, object> data, string key)
		{
			object val = null;
			if (data != null && key != null) {
				data.TryGetValue(key, out val);
			}
			return val;
		}

		private static string ToStringValue(object val)
		{
			if (val == null || val is JContainer || val is IDictionary || val is IList) {
				return string.Empty;
			}
			if (val is JValue) {
				val = ((JValue)val).Value;
				if (val == null) {
					return string.Empty;
				}
			}
			if (val is string) {
				return (string)val;
			}
			if (val is bool) {
				return ((bool)val) ? "true" : "false";
			}
			if (val is DateTime) {
				return ((DateTime)val).ToString("o", CultureInfo.InvariantCulture);
			}
			if (val is IFormattable) {
				return ((IFormattable)val).ToString(null, CultureInfo.InvariantCulture);
			}
			return val.ToString();
		}

		/// <summary>
		/// Numbers of any type, and text holding a number; anything else is 0.
		/// </summary>
		private static double ToDoubleValue(object val)
		{
			if (val is JValue) {
				val = ((JValue)val).Value;
			}
			if (val == null || val is bool) {
				return 0;
			}
			if (val is string) {
				double d;
				if (double.TryParse((string)val, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
					return d;
				}
				return 0;
			}
			if (val is IConvertible && !(val is DateTime) && !(val is char)) {
				try {
					return Convert.ToDouble(val, CultureInfo.InvariantCulture);
				} catch (Exception) {
				}
			}
			return 0;
		}

		private static bool ToBoolValue(object val)
		{
			if (val is JValue) {
				val = ((JValue)val).Value;
			}
			if (val is bool) {
				return (bool)val;
			}
			if (val is string) {
				bool b;
				if (bool.TryParse((string)val, out b)) {
					return b;
				}
				return (string)val == "1";
			}
			if (val is long || val is int || val is double) {
				return Convert.ToDouble(val) != 0;
			}
			return false;
		}

		private static DateTime ToDateValue(object val)
		{
			JObject mongoDate = val as JObject;
			if (mongoDate != null) {
				val = mongoDate["$date"];
			}
			Hashtable mongoTable = val as Hashtable;
			if (mongoTable != null) {
				val = mongoTable["$date"];
			}
			if (val is JValue) {
				val = ((JValue)val).Value;
			}
			if (val is DateTime) {
				return (DateTime)val;
			}
			if (val is DateTimeOffset) {
				return ((DateTimeOffset)val).UtcDateTime;
			}
			if (val is string) {
				DateTime dt;
				if (DateTime.TryParse((string)val, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt)) {
					return dt;
				}
				return DateTime.MinValue;
			}
			if (val is long || val is int || val is double) {
				// Mongo extended JSON gives milliseconds since the Unix epoch.
				return DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(val)).UtcDateTime;
			}
			return DateTime.MinValue;
		}

		private static Hashtable ToHashtableValue(object val)
		{
			if (val is Hashtable) {
				return (Hashtable)val;
			}
			if (val is JObject) {
				return ((JObject)val).ToObject<Hashtable>();
			}
			IDictionary dict = val as IDictionary;
			if (dict != null) {
				Hashtable h = new Hashtable();
				foreach (DictionaryEntry entry in dict) {
					h[entry.Key] = entry.Value;
				}
				return h;
			}
			return new Hashtable();
		}
		#endregion
	}
}
