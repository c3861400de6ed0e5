// Stand-in for SimpleJSON: JSON, JSONNode, JSONClass, JSONArray, JSONData — a small JSON parser and
// writer, written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Parse(text);
        }
    }

    // A bare JSONNode stands for "nothing here": a missing key, an index out of range, or a JSON null.
    // It reads as null/0/false, its AsArray/AsObject are new empty containers, and it writes as null.
    public class JSONNode
    {
        /// <summary>
        /// In this stub, indexing a node that holds no items gives a new empty node, and assigning
        /// through the indexer throws. SimpleJSON's base node returns null from these getters and
        /// ignores the setters.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return new JSONNode(); }
            set { throw new InvalidOperationException("JSON: this node has no keys"); }
        }
        public virtual JSONNode this[int index]
        {
            get { return new JSONNode(); }
            set { throw new InvalidOperationException("JSON: this node has no items"); }
        }
        public virtual string Value
        {
            // A bare node reads as null here and throws when assigned. In SimpleJSON, the base
            // node's Value is an empty string and assignment is ignored.
            get { return null; }
            set { throw new InvalidOperationException("JSON: this node holds no value"); }
        }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public IEnumerable<JSONNode> Children { get { return Childs; } }
        public virtual IEnumerable<string> Keys { get { yield break; } }
        public JSONArray AsArray { get { return GetType() == typeof(JSONNode) ? new JSONArray() : this as JSONArray; } }
        public JSONClass AsObject { get { return GetType() == typeof(JSONNode) ? new JSONClass() : this as JSONClass; } }

        public double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }
        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }
        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : AsDouble != 0.0;
            }
        }

        public virtual void Add(string key, JSONNode item)
        {
            // Throws in this stub; in SimpleJSON the base Add does nothing.
            throw new InvalidOperationException("JSON: only an object or an array can take items");
        }
        public void Add(JSONNode item) { Add(null, item); }
        public virtual JSONNode Remove(string key) { return null; }
        public virtual JSONNode Remove(int index) { return null; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }
        internal virtual void Write(StringBuilder sb) { sb.Append("null"); }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
        public static implicit operator JSONNode(string s) { return s == null ? new JSONNode() : new JSONData(s); }

        internal static void WriteString(StringBuilder sb, string s)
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
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // Parses one JSON value; empty or blank text gives null. Bad JSON throws FormatException.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            Parser p = new Parser(text);
            JSONNode node = p.ReadValue();
            p.SkipSpace();
            if (p.pos < text.Length) p.Fail("unexpected text after the value");
            return node;
        }

        class Parser
        {
            readonly string s;
            public int pos;
            public Parser(string text) { s = text; }

            public void Fail(string what)
            {
                throw new FormatException("JSON Parse: " + what + " at " + pos);
            }
            public void SkipSpace()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }
            bool Take(char c)
            {
                SkipSpace();
                if (pos < s.Length && s[pos] == c) { pos++; return true; }
                return false;
            }
            void Expect(char c)
            {
                if (!Take(c)) Fail("'" + c + "' expected");
            }

            public JSONNode ReadValue()
            {
                SkipSpace();
                if (pos >= s.Length) Fail("value expected");
                char c = s[pos];
                if (c == '{')
                {
                    pos++;
                    JSONClass obj = new JSONClass();
                    if (Take('}')) return obj;
                    do
                    {
                        SkipSpace();
                        if (pos >= s.Length || s[pos] != '"') Fail("key expected");
                        string key = ReadString();
                        Expect(':');
                        obj[key] = ReadValue();
                    } while (Take(','));
                    Expect('}');
                    return obj;
                }
                if (c == '[')
                {
                    pos++;
                    JSONArray arr = new JSONArray();
                    if (Take(']')) return arr;
                    do
                    {
                        arr.Add(ReadValue());
                    } while (Take(','));
                    Expect(']');
                    return arr;
                }
                if (c == '"') return new JSONData(ReadString());
                if (Word("true")) return new JSONData(true);
                if (Word("false")) return new JSONData(false);
                if (Word("null")) return new JSONNode();
                int start = pos;
                while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) pos++;
                double d;
                string num = s.Substring(start, pos - start);
                if (num.Length == 0 || !double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    pos = start;
                    Fail("bad value");
                }
                return new JSONData(num, true);
            }

            bool Word(string w)
            {
                if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) return false;
                pos += w.Length;
                return true;
            }

            string ReadString()
            {
                pos++;
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (pos >= s.Length) Fail("unterminated string");
                    char c = s[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (pos >= s.Length) Fail("unterminated string");
                    char e = s[pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            int code = 0;
                            if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                Fail("bad \\u escape");
                            }
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
            }
        }
    }

    // A leaf: a string, a number or a boolean, kept as text. Strings are written quoted, numbers and
    // booleans bare.
    public class JSONData : JSONNode
    {
        string data;
        bool bare;

        public JSONData(string value) { data = value; }
        public JSONData(double value) : this(value.ToString("R", CultureInfo.InvariantCulture), true) { }
        public JSONData(bool value) : this(value ? "true" : "false", true) { }
        internal JSONData(string text, bool isBare) { data = text; bare = isBare; }

        public override string Value
        {
            get { return data; }
            set { data = value; bare = false; }
        }
        internal override void Write(StringBuilder sb)
        {
            if (bare) sb.Append(data);
            else WriteString(sb, data);
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            // An index out of range gives a detached empty node here. SimpleJSON returns a lazy
            // node that appends itself to the array when assigned.
            get { return index >= 0 && index < list.Count ? list[index] : new JSONNode(); }
            set
            {
                if (index >= 0 && index < list.Count) list[index] = value ?? new JSONNode();
                else list.Add(value ?? new JSONNode());
            }
        }
        public override JSONNode this[string key]
        {
            get { return new JSONNode(); }
            set { Add(value); }
        }
        public override string Value
        {
            get { return ""; }
            set { }
        }
        public override int Count { get { return list.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return list.ToArray(); } }

        public override void Add(string key, JSONNode item) { list.Add(item ?? new JSONNode()); }
        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= list.Count) return null;
            JSONNode n = list[index];
            list.RemoveAt(index);
            return n;
        }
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

    // A JSON object; keys keep the order they were added in.
    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        int Find(string key)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Key == key) return i;
            }
            return -1;
        }

        public override JSONNode this[string key]
        {
            get
            {
                int i = Find(key);
                // A missing key gives a detached empty node here, so writing through it, as in
                // node["a"]["b"] = x, throws. SimpleJSON returns a lazy node that adds the key to
                // this object when assigned.
                return i >= 0 ? items[i].Value : new JSONNode();
            }
            set { Add(key, value); }
        }
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index].Value : new JSONNode(); }
            set
            {
                if (index >= 0 && index < items.Count) items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value ?? new JSONNode());
                else Add(value);
            }
        }
        public override string Value
        {
            get { return ""; }
            set { }
        }
        public override int Count { get { return items.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return items.ConvertAll(kv => kv.Value); } }
        public override IEnumerable<string> Keys { get { return items.ConvertAll(kv => kv.Key); } }

        // Adding an existing key replaces its value; a null key gets a fresh unique name.
        public override void Add(string key, JSONNode item)
        {
            item = item ?? new JSONNode();
            if (key == null) key = Guid.NewGuid().ToString();
            int i = Find(key);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(key, item);
            else items.Add(new KeyValuePair<string, JSONNode>(key, item));
        }
        public override JSONNode Remove(string key)
        {
            int i = Find(key);
            return i >= 0 ? Remove(i) : null;
        }
        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= items.Count) return null;
            JSONNode n = items[index].Value;
            items.RemoveAt(index);
            return n;
        }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }
}
