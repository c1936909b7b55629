// Stand-in for the SimpleJSON library's parser, with only the members that SimpleJSONRequest
// calls; the parsing is System.Text.Json's.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }

    public class JSONNode
    {
        readonly JsonElement element;
        public JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key] => new JSONNode(element.GetProperty(key));
        public JSONNode this[int index] => new JSONNode(element[index]);
        public int Count => element.GetArrayLength();
        public string Value => element.GetString();
    }
}
