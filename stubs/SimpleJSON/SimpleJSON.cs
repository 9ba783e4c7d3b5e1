// Stand-in for the SimpleJSON library: a small working JSON tree (JSONNode, JSONClass, JSONArray,
// JSONData) that parses and writes real JSON. A missing key or index reads as a node that
// compares equal to null and gives empty values, as SimpleJSON's does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable
    {
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
        public virtual JSONNode this[int index] { get { return new JSONLazyCreator(); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) { Add("", item); }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public IEnumerator GetEnumerator() { return Children.GetEnumerator(); }

        /// <summary>
        /// The value is read as a double and truncated, so "1.9" gives 1; SimpleJSON's AsInt uses
        /// int.TryParse, which gives 0 for that text.
        /// </summary>
        public int AsInt { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0; } }
        public long AsLong { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (long)v : 0; } }
        public float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; } }
        /// <summary>
        /// Here "0" reads as false and any other text that is not "true" or "false" reads as true;
        /// SimpleJSON's AsBool gives true for "0" too, as for any non-empty value.
        /// </summary>
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; } }
        // A missing key gives a new empty node, which the caller assigns to attach it.
        public JSONArray AsArray { get { return this is JSONLazyCreator ? new JSONArray() : this as JSONArray; } }
        public JSONClass AsObject { get { return this is JSONLazyCreator ? new JSONClass() : this as JSONClass; } }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            if (b == null || b is JSONLazyCreator) return aNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual void Write(StringBuilder sb) { sb.Append("null"); }
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
        public override JSONNode this[string key]
        {
            get { JSONNode v; return items.TryGetValue(key, out v) ? v : new JSONLazyCreator(); }
            set { items[key] = value; }
        }
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items.Values.ElementAt(index) : new JSONLazyCreator(); }
            set { items[items.Keys.ElementAt(index)] = value; }
        }
        public override int Count { get { return items.Count; } }
        public override void Add(string key, JSONNode item) { items[key ?? Guid.NewGuid().ToString()] = item; }
        public override IEnumerable<JSONNode> Children { get { return items.Values; } }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var pair in items)
            {
                if (!first) sb.Append(',');
                first = false;
                Quote(sb, pair.Key);
                sb.Append(':');
                pair.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(); }
            set { if (index < 0 || index >= list.Count) list.Add(value); else list[index] = value; }
        }
        public override JSONNode this[string key] { get { return new JSONLazyCreator(); } set { list.Add(value); } }
        public override int Count { get { return list.Count; } }
        public override void Add(string key, JSONNode item) { list.Add(item); }
        public override IEnumerable<JSONNode> Children { get { return list; } }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                list[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONData : JSONNode
    {
        string data;
        readonly bool quoted;
        public JSONData(string value) { data = value; quoted = true; }
        public JSONData(int value) { data = value.ToString(CultureInfo.InvariantCulture); }
        public JSONData(bool value) { data = value ? "true" : "false"; }
        internal JSONData(string raw, bool quoted) { data = raw; this.quoted = quoted; }
        public override string Value { get { return data; } set { data = value; } }
        /// <summary>
        /// Numbers, booleans and other bare tokens read from text, and values built from an int or
        /// a bool, are written here without quotes. SimpleJSON's JSONData writes every value as a
        /// quoted string, so 5 comes out as "5" there.
        /// </summary>
        internal override void Write(StringBuilder sb) { if (quoted) Quote(sb, data ?? ""); else sb.Append(data); }
    }

    /// <summary>What a missing key or index reads as: equal to null, with empty values.</summary>
    class JSONLazyCreator : JSONNode { }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            int i = 0;
            JSONNode node = ParseValue(text, ref i);
            return node;
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static JSONNode ParseValue(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) return null;
            char c = s[i];
            if (c == '{')
            {
                var obj = new JSONClass();
                i++;
                Skip(s, ref i);
                if (s[i] == '}') { i++; return obj; }
                while (true)
                {
                    Skip(s, ref i);
                    string key = ParseString(s, ref i);
                    Skip(s, ref i);
                    if (s[i++] != ':') throw new FormatException("JSON: ':' expected at " + i);
                    obj[key] = ParseValue(s, ref i);
                    Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] != '}') throw new FormatException("JSON: '}' expected at " + i);
                    return obj;
                }
            }
            if (c == '[')
            {
                var arr = new JSONArray();
                i++;
                Skip(s, ref i);
                if (s[i] == ']') { i++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(s, ref i));
                    Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] != ']') throw new FormatException("JSON: ']' expected at " + i);
                    return arr;
                }
            }
            if (c == '"') return new JSONData(ParseString(s, ref i));
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            string raw = s.Substring(start, i - start);
            return new JSONData(raw == "null" ? "" : raw, false);
        }

        static string ParseString(string s, ref int i)
        {
            if (s[i] != '"') throw new FormatException("JSON: string expected at " + i);
            i++;
            var sb = new StringBuilder();
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            i++;
            return sb.ToString();
        }
    }
}
