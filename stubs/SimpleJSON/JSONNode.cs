// Stand-in for SimpleJSON (a JSON parser for Unity), on top of System.Text.Json: Parse, indexers, Count,
// and the conversion to string (null for a missing item or a JSON null).
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        JsonElement element;

        JSONNode(JsonElement element) { this.element = element; }

        public static JSONNode Parse(string json) { return new JSONNode(JsonDocument.Parse(json).RootElement.Clone()); }

        public JSONNode this[int index]
        {
            get { return new JSONNode(element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? element[index] : default(JsonElement)); }
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? v : default(JsonElement)); }
        }

        public int Count
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
                int count = 0;
                if (element.ValueKind == JsonValueKind.Object) foreach (JsonProperty p in element.EnumerateObject()) count++;
                return count;
            }
        }

        public static implicit operator string(JSONNode n)
        {
            if (ReferenceEquals(n, null)) return null;
            switch (n.element.ValueKind)
            {
                case JsonValueKind.Undefined: case JsonValueKind.Null: return null;
                case JsonValueKind.String: return n.element.GetString();
                // A number converts to its text exactly as written, so 1.50 stays 1.50, unlike
                // SimpleJSON, which stores a double and gives 1.5.
                default: return n.element.GetRawText();
            }
        }
    }
}
