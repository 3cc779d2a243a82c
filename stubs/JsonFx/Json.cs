// Stand-ins for the JSON packages the game uses: JsonFx.Json (JsonReader, JsonWriter), the small MiniJSON
// helpers `Json` (Deserialize/Serialize) and `MiniJSON` (jsonDecode/jsonEncode), and `JSON` (JsonEncode).
// Parsing and writing are handed on to Newtonsoft.Json, which also reads unquoted keys; each hands back
// the shapes its callers cast to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public class JsonReaderSettings
	{
		public string TypeHintName { get; set; }
		public bool AllowNullValueTypes { get; set; }
		public bool AllowUnquotedObjectKeys { get; set; }
	}

	// Objects come back as Dictionary<string, object>, arrays as object[], whole numbers as int (long when
	// too big), other numbers as double.
	public class JsonReader
	{
		readonly string m_json;
		public JsonReader(string json, JsonReaderSettings settings) { m_json = json; }
		public JsonReader(string json) : this(json, new JsonReaderSettings()) { }
		public object Deserialize()
		{
			if (string.IsNullOrEmpty(m_json)) return null;
			return Plain(JToken.Parse(m_json));
		}

		static object Plain(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array: return t.Select(Plain).ToArray();
				case JTokenType.Integer: long l = (long)t; return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				case JTokenType.Float: return (double)t;
				case JTokenType.Null: case JTokenType.Undefined: return null;
				default: return ((JValue)t).Value;
			}
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value); }
	}
}

// Objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long, others as double.
public static class Json
{
	public static object Deserialize(string json)
	{
		return string.IsNullOrEmpty(json) ? null : Plain(JToken.Parse(json));
	}
	static object Plain(JToken t)
	{
		switch (t.Type)
		{
			case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
			case JTokenType.Array: return t.Select(Plain).ToList();
			case JTokenType.Integer: return (long)t;
			case JTokenType.Float: return (double)t;
			case JTokenType.Null: return null;
			default: return ((JValue)t).Value;
		}
	}
	public static string Serialize(object value) { return JsonConvert.SerializeObject(value); }
}

public static class JSON
{
	public static string JsonEncode(object value) { return JsonConvert.SerializeObject(value); }
}

// Objects as Hashtable, arrays as ArrayList, numbers as double.
public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try { return string.IsNullOrEmpty(json) ? null : Plain(JToken.Parse(json)); }
		catch (JsonException) { return null; }
	}
	static object Plain(JToken t)
	{
		switch (t.Type)
		{
			case JTokenType.Object:
				Hashtable h = new Hashtable();
				foreach (JProperty p in ((JObject)t).Properties()) h[p.Name] = Plain(p.Value);
				return h;
			case JTokenType.Array: return new ArrayList(t.Select(Plain).ToList());
			case JTokenType.Integer: case JTokenType.Float: return (double)t;
			case JTokenType.Null: return null;
			default: return ((JValue)t).Value;
		}
	}
	public static string jsonEncode(object value) { return JsonConvert.SerializeObject(value); }
}
