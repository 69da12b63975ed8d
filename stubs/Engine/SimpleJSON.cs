// Replacement of the SimpleJSON parser, handing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		public IEnumerable<string> Keys
		{
			get { return element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Select(p => p.Name) : Enumerable.Empty<string>(); }
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? v : default); }
		}

		public string Value
		{
			get
			{
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return element.GetRawText();
					// A JSON null gives "" here, where SimpleJSON's null node gives "null".
					default: return "";
				}
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement); }
	}
}
