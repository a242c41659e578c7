// Stand-in for the JSONObject plug-in (not JSONObject): a JSON value tree parsed by System.Text.Json and printed back.
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject {
	private enum Kind {
		Null,
		Object,
		Array,
		String,
		Number,
		Bool
	}

	private Kind kind;
	private readonly List<JSONObject> list = new List<JSONObject> ();

	/// <summary>The field names of an object, in order.</summary>
	public List<string> keys = new List<string> ();

	/// <summary>A string's value; a number's text.</summary>
	public string str;

	public long i;
	public bool b;

	/// <summary>An empty object.</summary>
	public JSONObject () {
		kind = Kind.Object;
	}

	/// <summary>Text that is not JSON gives an empty object.</summary>
	public JSONObject (string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) {
		kind = Kind.Object;
		if (string.IsNullOrEmpty (text))
			return;
		try {
			using (JsonDocument doc = JsonDocument.Parse (text))
				Load (doc.RootElement);
		} catch (JsonException) {
			kind = Kind.Object;
			keys.Clear ();
			list.Clear ();
		}
	}

	private JSONObject (JsonElement element) {
		Load (element);
	}

	private void Load (JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			kind = Kind.Object;
			foreach (JsonProperty property in element.EnumerateObject ()) {
				keys.Add (property.Name);
				list.Add (new JSONObject (property.Value));
			}
			break;
		case JsonValueKind.Array:
			kind = Kind.Array;
			foreach (JsonElement item in element.EnumerateArray ())
				list.Add (new JSONObject (item));
			break;
		case JsonValueKind.String:
			kind = Kind.String;
			str = element.GetString ();
			break;
		case JsonValueKind.Number:
			kind = Kind.Number;
			str = element.GetRawText ();
			i = element.TryGetInt64 (out long whole) ? whole : (long)element.GetDouble ();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			kind = Kind.Bool;
			b = element.GetBoolean ();
			break;
		default:
			kind = Kind.Null;
			break;
		}
	}

	public void AddField (string name, string value) {
		keys.Add (name);
		list.Add (value == null ? new JSONObject { kind = Kind.Null } : new JSONObject { kind = Kind.String, str = value });
	}

	/// <summary>Null when the object has no such field.</summary>
	public JSONObject GetField (string name) {
		int index = keys.IndexOf (name);
		return index < 0 ? null : list [index];
	}

	public bool HasField (string name) {
		return keys.Contains (name);
	}

	/// <summary>The value as compact JSON text; the scripts print nothing else.</summary>
	public string Print (bool pretty = false) {
		var sb = new StringBuilder ();
		Write (sb);
		return sb.ToString ();
	}

	private void Write (StringBuilder sb) {
		switch (kind) {
		case Kind.Object:
		case Kind.Array:
			bool isObject = kind == Kind.Object;
			sb.Append (isObject ? '{' : '[');
			for (int n = 0; n < list.Count; n++) {
				if (n > 0)
					sb.Append (',');
				if (isObject)
					sb.Append (Quote (keys [n])).Append (':');
				list [n].Write (sb);
			}
			sb.Append (isObject ? '}' : ']');
			break;
		case Kind.String:
			sb.Append (Quote (str));
			break;
		case Kind.Number:
			sb.Append (str);
			break;
		case Kind.Bool:
			sb.Append (b ? "true" : "false");
			break;
		default:
			sb.Append ("null");
			break;
		}
	}

	/// <summary>A JSON string, escaped by System.Text.Json; text outside ASCII stays as it is.</summary>
	private static string Quote (string text) {
		return JsonSerializer.Serialize (text, quoteOptions);
	}

	private static readonly JsonSerializerOptions quoteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
}
