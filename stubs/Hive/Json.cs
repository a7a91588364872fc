// Stand-in for the studio framework's JSON model (Hive.Json): values, objects and arrays, reads and writes over
// dotted paths ("A.B.C" as nested objects); parsing and writing hand on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Hive.Json
{
    public class JsonValue
    {
        internal readonly object Raw;

        internal JsonValue() { }

        internal JsonValue(object raw) { Raw = raw; }

        public static implicit operator JsonValue(string value) { return new JsonValue(value); }
        public static implicit operator JsonValue(int value) { return new JsonValue((long)value); }
        public static implicit operator JsonValue(float value) { return new JsonValue(value); }
        public static implicit operator JsonValue(bool value) { return new JsonValue(value); }

        public JsonObject AsObject { get { return this as JsonObject; } }
        internal string AsString { get { return Raw as string; } }
        internal bool IsNumber { get { return Raw is long || Raw is float || Raw is double; } }
        internal T Number<T>(T defaultValue) { return IsNumber ? (T)Convert.ChangeType(Raw, typeof(T), CultureInfo.InvariantCulture) : defaultValue; }

        public override string ToString()
        {
            if (Raw is string s)
                return s;
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                Write(writer);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        internal virtual void Write(Utf8JsonWriter w)
        {
            switch (Raw)
            {
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case long l: w.WriteNumberValue(l); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                default: w.WriteNullValue(); break;
            }
        }

        public static JsonValue Parse(string text)
        {
            using (var doc = JsonDocument.Parse(text))
                return From(doc.RootElement);
        }

        static JsonValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (var p in e.EnumerateObject())
                        o.Set(p.Name, From(p.Value));
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (var item in e.EnumerateArray())
                        a.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JsonValue(e.GetString());
                case JsonValueKind.Number: return e.TryGetInt64(out var l) ? new JsonValue(l) : new JsonValue(e.GetDouble());
                case JsonValueKind.True: return new JsonValue(true);
                case JsonValueKind.False: return new JsonValue(false);
                default: return new JsonValue(null);
            }
        }
    }

    public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
    {
        readonly Dictionary<string, JsonValue> _items = new Dictionary<string, JsonValue>();

        public int Count { get { return _items.Count; } }

        public JsonValue this[string key] { get { return _items[key]; } }

        public void Add(string key, JsonValue value) { _items.Add(key, value); }
        public void Set(string key, JsonValue value) { _items[key] = value; }
        public bool Remove(string key) { return _items.Remove(key); }
        public bool ContainsKey(string key) { return _items.ContainsKey(key); }

        internal JsonValue Opt(string key) { return _items.TryGetValue(key, out var v) ? v : null; }
        public JsonObject OptObject(string key) { return Opt(key) as JsonObject; }
        public string OptString(string key, string defaultValue = null) { return Opt(key)?.AsString ?? defaultValue; }
        public int OptInt32(string key, int defaultValue = 0) { var v = Opt(key); return v != null ? v.Number(defaultValue) : defaultValue; }

        internal JsonValue OptFromPath(string path)
        {
            var parts = path.Split('.');
            JsonObject o = this;
            for (var i = 0; i < parts.Length - 1 && o != null; i++)
                o = o.OptObject(parts[i]);
            return o?.Opt(parts[parts.Length - 1]);
        }

        internal void SetToPath(string path, JsonValue value)
        {
            var parts = path.Split('.');
            JsonObject o = this;
            for (var i = 0; i < parts.Length - 1; i++)
            {
                var next = o.OptObject(parts[i]);
                if (next == null)
                    o.Set(parts[i], next = new JsonObject());
                o = next;
            }
            o.Set(parts[parts.Length - 1], value);
        }

        public JsonArray OptArrayFromPath(string path) { return OptFromPath(path) as JsonArray; }
        public string OptStringFromPath(string path, string defaultValue = null) { return OptFromPath(path)?.AsString ?? defaultValue; }
        public int OptInt32FromPath(string path, int defaultValue = 0) { var v = OptFromPath(path); return v != null ? v.Number(defaultValue) : defaultValue; }
        public float OptSingleFromPath(string path, float defaultValue = 0f) { var v = OptFromPath(path); return v != null ? v.Number(defaultValue) : defaultValue; }
        public bool OptBooleanFromPath(string path, bool defaultValue = false) { var v = OptFromPath(path); return v != null && v.Raw is bool b ? b : defaultValue; }

        public void SetArrayToPath(string path, JsonArray value) { SetToPath(path, value); }
        public void SetStringToPath(string path, string value) { SetToPath(path, value); }
        public void SetInt32ToPath(string path, int value) { SetToPath(path, value); }
        public void SetSingleToPath(string path, float value) { SetToPath(path, value); }
        public void SetBooleanToPath(string path, bool value) { SetToPath(path, value); }

        public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (var p in _items)
            {
                w.WritePropertyName(p.Key);
                if (p.Value == null) w.WriteNullValue(); else p.Value.Write(w);
            }
            w.WriteEndObject();
        }
    }

    public class JsonArray : JsonValue
    {
        readonly List<JsonValue> _items = new List<JsonValue>();

        public int Count { get { return _items.Count; } }
        public JsonValue this[int index] { get { return _items[index]; } }

        public void Add(JsonValue value) { _items.Add(value); }
        public void Remove(int index) { _items.RemoveAt(index); }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (var v in _items)
                if (v == null) w.WriteNullValue(); else v.Write(w);
            w.WriteEndArray();
        }
    }
}
