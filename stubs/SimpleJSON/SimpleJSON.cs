// Replacement for the SimpleJSON library (JSON.Parse, JSONNode): hands the parsing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// One value of a parsed JSON document.
	/// </summary>
	public class JSONNode
	{
		private readonly JsonElement Element;

		internal JSONNode(JsonElement element)
		{
			Element = element;
		}

		/// <summary>
		/// The member of an object with this name, or null when the node is no object, lacks the
		/// member, or the member is JSON null.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement member;
				if (Element.ValueKind == JsonValueKind.Object && Element.TryGetProperty(aKey, out member) && member.ValueKind != JsonValueKind.Null)
				{
					return new JSONNode(member);
				}
				return null;
			}
		}

		/// <summary>
		/// A string's text, a number's or boolean's JSON text; empty for an object or array.
		/// </summary>
		public string Value
		{
			get
			{
				switch (Element.ValueKind)
				{
				case JsonValueKind.String:
					return Element.GetString();
				case JsonValueKind.Number:
				case JsonValueKind.True:
				case JsonValueKind.False:
					return Element.GetRawText();
				default:
					return string.Empty;
				}
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}

	public static class JSON
	{
		/// <summary>
		/// Parses JSON text; null for empty text or a bare JSON null. Malformed text throws
		/// System.Text.Json.JsonException.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			using (JsonDocument document = JsonDocument.Parse(aJSON))
			{
				JsonElement root = document.RootElement.Clone();
				return root.ValueKind == JsonValueKind.Null ? null : new JSONNode(root);
			}
		}
	}
}
