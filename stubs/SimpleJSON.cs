// Stand-in for SimpleJSON: parsing, the key indexer and the string value, handed on to
// System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        JSONNode(JsonElement element) { this.element = element; }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }

        // A missing key gives a node whose value is null.
        public JSONNode this[string aKey]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement e) ? new JSONNode(e) : new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null: return null;
                    case JsonValueKind.String: return element.GetString();
                    default: return element.GetRawText();
                }
            }
        }

        public static implicit operator string(JSONNode d) { return d?.Value; }
    }
}
