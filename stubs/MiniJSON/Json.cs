// Stand-in for MiniJSON: parsing is handed on to Newtonsoft.Json; objects, arrays and numbers come back as MiniJSON gives them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
				return Convert(JToken.ReadFrom(reader));
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JTokenType.Array: return t.Select(Convert).ToList();
				case JTokenType.Integer: return t.Value<long>();
				case JTokenType.Float: return t.Value<double>();
				case JTokenType.Boolean: return t.Value<bool>();
				case JTokenType.Null: return null;
				default: return (string)t;
			}
		}
	}
}
