// A plain stand-in for the asset-store library Boomlagoon.JSON: only the members the game calls.
// The parsing is handed on to Newtonsoft.Json; JSONValueType is the game's own (src/Boomlagoon/JSON).
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		readonly JToken m_Token;
		internal JSONValue(JToken token) { m_Token = token; }
		public JSONObject Obj { get { var o = m_Token as JObject; return o == null ? null : new JSONObject(o); } }
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly JArray m_Array;
		internal JSONArray(JArray array) { m_Array = array; }
		public IEnumerator<JSONValue> GetEnumerator() { foreach (var t in m_Array) yield return new JSONValue(t); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONObject
	{
		readonly JObject m_Object;
		internal JSONObject(JObject o) { m_Object = o; }

		// Null when the text is not a JSON object, as the library answers.
		public static JSONObject Parse(string text)
		{
			try { var o = JToken.Parse(text) as JObject; return o == null ? null : new JSONObject(o); }
			catch (Newtonsoft.Json.JsonException) { return null; }
		}
		public JSONArray GetArray(string key) { var a = m_Object[key] as JArray; return a == null ? null : new JSONArray(a); }
		public double GetNumber(string key)
		{
			var t = m_Object[key];
			return t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) ? t.Value<double>() : double.NaN;
		}
		public string GetString(string key)
		{
			var t = m_Object[key];
			return t != null && t.Type == JTokenType.String ? t.Value<string>() : string.Empty;
		}
	}
}
