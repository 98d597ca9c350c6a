// Small replacements of the MiniJSON helper scripts, handed on to Newtonsoft.Json:
//  - MiniJSONL.jsonDecode (global): objects come back as Hashtable, arrays as ArrayList, numbers as double;
//    null when the text is not JSON;
//  - Facebook.MiniJSON.Json and OneSignalPush.MiniJSON.Json (the copies inside the Facebook and OneSignal SDKs):
//    Deserialize gives Dictionary<string,object>/List<object> (whole numbers as long, others as double);
//    Serialize writes dictionaries (Hashtable too), lists, strings, bools and numbers, and any other value
//    as its ToString() in quotes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

static class MiniJsonCodec
{
	internal static JToken Parse(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
				return JToken.ReadFrom(reader);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	internal static object ToPlain(JToken token, bool hashtables)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				IDictionary obj = hashtables ? (IDictionary)new Hashtable() : new Dictionary<string, object>();
				foreach (JProperty p in ((JObject)token).Properties())
					obj[p.Name] = ToPlain(p.Value, hashtables);
				return obj;
			case JTokenType.Array:
				IList list = hashtables ? (IList)new ArrayList() : new List<object>();
				foreach (JToken item in (JArray)token)
					list.Add(ToPlain(item, hashtables));
				return list;
			case JTokenType.Integer:
				return hashtables ? (object)token.Value<double>() : token.Value<long>();
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value;
		}
	}

	internal static string Serialize(object value)
	{
		return ToToken(value).ToString(Formatting.None);
	}

	static JToken ToToken(object value)
	{
		if (value == null)
			return JValue.CreateNull();
		if (value is string || value is bool)
			return new JValue(value);
		IDictionary dict = value as IDictionary;
		if (dict != null)
		{
			JObject obj = new JObject();
			foreach (DictionaryEntry e in dict)
				obj[e.Key.ToString()] = ToToken(e.Value);
			return obj;
		}
		IList list = value as IList;
		if (list != null)
		{
			JArray array = new JArray();
			foreach (object item in list)
				array.Add(ToToken(item));
			return array;
		}
		if (value is char)
			return new JValue(value.ToString());
		if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double || value is decimal)
			return new JValue(value);
		return new JValue(value.ToString());
	}
}

public static class MiniJSONL
{
	public static object jsonDecode(string json)
	{
		JToken token = MiniJsonCodec.Parse(json);
		return token == null ? null : MiniJsonCodec.ToPlain(token, true);
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			JToken token = MiniJsonCodec.Parse(json);
			return token == null ? null : MiniJsonCodec.ToPlain(token, false);
		}

		public static string Serialize(object obj)
		{
			return MiniJsonCodec.Serialize(obj);
		}
	}
}

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return MiniJsonCodec.Serialize(obj);
		}
	}
}
