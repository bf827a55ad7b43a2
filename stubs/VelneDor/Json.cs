// Stand-in for the VelneDor ad SDK's JSON reader (VelneDor.Common), written from the iOS layer's calls; parsing is System.Text.Json's.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace VelneDor.Common
{
    public class JSONNode
    {
        protected readonly JsonElement mElement;

        protected JSONNode(JsonElement element)
        {
            mElement = element;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Wrap(document.RootElement.Clone());
            }
        }

        protected static JSONNode Wrap(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Object)
            {
                return new JSONObject(element);
            }
            return new JSONNode(element);
        }

        // A string gives its text, null gives null, anything else its JSON text.
        public static explicit operator string(JSONNode node)
        {
            if (node == null || node.mElement.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (node.mElement.ValueKind == JsonValueKind.String)
            {
                return node.mElement.GetString();
            }
            return node.mElement.GetRawText();
        }
    }

    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        internal JSONObject(JsonElement element) : base(element)
        {
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JsonProperty property in mElement.EnumerateObject())
            {
                yield return new KeyValuePair<string, JSONNode>(property.Name, Wrap(property.Value));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
