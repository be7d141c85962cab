// Replacement for the MiniJSON parser: objects as Hashtable, arrays as ArrayList, numbers as double; System.Text.Json parses.
using System.Collections;
using System.Text.Json;

public class MiniJSON {
	public static object jsonDecode(string json) {
		// Malformed JSON throws JsonException here, unlike MiniJSON, which returns null.
		using (JsonDocument document = JsonDocument.Parse(json)) {
			return decode(document.RootElement);
		}
	}

	static object decode(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = decode(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(decode(item));
				return list;
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
