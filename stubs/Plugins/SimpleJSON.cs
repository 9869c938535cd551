/*
 * Stand-in for SimpleJSON's parser classes: JSON.Parse, nodes read by name or by index, a node's
 * string value, AsArray and Count. The parsing is handed to System.Text.Json.
 */
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		internal static JSONNode Wrap(JsonElement e) => e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);

		/// <summary>The member of that name, or null when there is none.</summary>
		public JSONNode this[string aKey]
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement value)) return Wrap(value);
				return null;
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (element.ValueKind != JsonValueKind.Array || aIndex < 0 || aIndex >= element.GetArrayLength()) return null;
				return Wrap(element[aIndex]);
			}
		}

		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? Properties() : 0;

		int Properties()
		{
			int n = 0;
			foreach (JsonProperty p in element.EnumerateObject()) n++;
			return n;
		}

		public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();

		public JSONArray AsArray => this as JSONArray;

		public static implicit operator string(JSONNode d) => d?.Value;

		public override string ToString() => element.GetRawText();
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement element) : base(element) { }
	}

	public static class JSON
	{
		/// <summary>The parsed text, or null when it is not JSON.</summary>
		public static JSONNode Parse(string aJSON)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON ?? ""))
					return JSONNode.Wrap(doc.RootElement.Clone());
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
