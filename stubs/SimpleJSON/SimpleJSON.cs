// Replacement for the SimpleJSON library: parses JSON arrays of numbers for the callers in src/,
// handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }

    public class JSONNode
    {
        protected readonly JsonElement m_Element;

        public JSONNode(JsonElement element)
        {
            m_Element = element;
        }

        /// <summary>
        /// Null when the node is not an array.
        /// </summary>
        public JSONArray AsArray
        {
            get { return m_Element.ValueKind == JsonValueKind.Array ? new JSONArray(m_Element) : null; }
        }

        public int AsInt
        {
            get { return (int)m_Element.GetDouble(); }
        }
    }

    public class JSONArray : JSONNode
    {
        public JSONArray(JsonElement element) : base(element)
        {
        }

        public int Count
        {
            get { return m_Element.GetArrayLength(); }
        }

        public JSONNode this[int aIndex]
        {
            get { return new JSONNode(m_Element[aIndex]); }
        }
    }
}
