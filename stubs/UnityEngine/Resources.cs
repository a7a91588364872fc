// Stand-in for Unity's Resources: assets read from Resources/<path>.json beside the running assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly List<Action> fixups = new List<Action>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Clear()
        {
            foreach (var o in cache.Values) o.destroyed = true;
            cache.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var t = systemTypeInstance;
            if (typeof(Component).IsAssignableFrom(t)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(t);
            // "<atlas>#<sprite>" names one sprite of an atlas.
            if (path.Contains('#') && !cache.ContainsKey(path)) LoadAll<Sprite>(path.Remove(path.IndexOf('#')));
            if (!cache.TryGetValue(path, out var o))
            {
                var file = Path.Combine(Root, path + ".json");
                // With no file, this stub still gives a new empty GameObject, or a blank engine
                // object named after the path, where Unity's Load returns null for a path that has
                // no asset.
                if (File.Exists(file)) o = Read(file, Path.GetFileName(path));
                else if (t == typeof(GameObject)) o = new GameObject(Path.GetFileName(path), null);
                else if (Host.Engine(t) && t != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(t))
                    o = Blank(t, Path.GetFileName(path));
                if (o == null) return null;
                cache[path] = o;
            }
            return t.IsInstanceOfType(o) ? o : null;
        }

        /// <summary>
        /// Reads only the one &lt;path&gt;.json and the sprites it lists, while Unity's LoadAll
        /// gathers every asset under a folder or file path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            var file = Path.Combine(Root, path + ".json");
            if (File.Exists(file))
            {
                if (Load(path, typeof(Object)) is T one) l.Add(one);
                using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                    if (doc.RootElement.TryGetProperty("sprites", out var names))
                        foreach (var n in names.EnumerateArray())
                        {
                            var key = path + "#" + n.GetString();
                            if (!cache.TryGetValue(key, out var s))
                            {
                                // An atlas's sprites share its texture (their texture.name is the atlas's name).
                                cache[key] = s = Sprite.Create(Load(path, typeof(Texture2D)) as Texture2D, default, default, 100, 0, SpriteMeshType.FullRect);
                                s.objName = n.GetString();
                            }
                            if (s is T ts) l.Add(ts);
                        }
            }
            return l.ToArray();
        }

        static Object Blank(Type t, string name)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.objName = name;
            return o;
        }

        static Object Read(string file, string name)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var e = doc.RootElement;
                var type = e.GetProperty("type").GetString();
                Object o;
                if (type == "GameObject")
                {
                    var outer = fixups.ToArray();
                    fixups.Clear();
                    var go = Build(e, name, null, null);
                    foreach (var f in fixups) f();
                    fixups.Clear();
                    fixups.AddRange(outer);
                    o = go;
                }
                else
                {
                    var t = FindType(type);
                    o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
                    o.objName = name;
                    Set(o, e, null);
                }
                return o;
            }
        }

        static GameObject Build(JsonElement e, string name, Transform parent, GameObject root)
        {
            var go = new GameObject(root != null && e.TryGetProperty("name", out var n) ? n.GetString() : name, null);
            root = root ?? go;
            if (e.TryGetProperty("active", out var a)) go.active = a.GetBoolean();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if ((object)parent != null) { go.trm.parentTrm = parent; parent.children.Add(go.trm); }
            var list = new List<(Component, JsonElement)>();
            if (e.TryGetProperty("components", out var cs))
                foreach (var c in cs.EnumerateArray())
                {
                    var t = FindType(c.GetProperty("type").GetString());
                    list.Add((t == typeof(Transform) ? go.trm : go.Attach(t), c));
                }
            foreach (var c in go.components.ToArray())
                foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    if (go.GetComponent(r.type) == null) go.Attach(r.type);
            foreach (var (c, ce) in list) Set(c.destroyed ? go.trm : c, ce, root);
            if (e.TryGetProperty("children", out var ch))
                foreach (var c in ch.EnumerateArray()) Build(c, "GameObject", go.trm, root);
            return go;
        }

        static void Set(object target, JsonElement e, GameObject root)
        {
            var t = target.GetType();
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "type" || p.Name == "sprites") continue;
                FieldInfo f = null;
                for (var k = t; k != null && f == null; k = k.BaseType) f = k.GetField(p.Name, All | BindingFlags.DeclaredOnly);
                var prop = f == null ? t.GetProperty(p.Name, All) : null;
                var ft = f?.FieldType ?? prop?.PropertyType;
                if (ft == null || (prop != null && !prop.CanWrite)) { Debug.LogWarning("Resources: " + t.Name + " has no field " + p.Name); continue; }
                Action<object> assign = v => { if (f != null) f.SetValue(target, v); else prop.SetValue(target, v); };
                if (root != null && p.Value.ValueKind == JsonValueKind.String && p.Value.GetString().StartsWith(".") && typeof(Object).IsAssignableFrom(ft))
                {
                    var rel = p.Value.GetString().TrimStart('.').TrimStart('/');
                    fixups.Add(() =>
                    {
                        var trm = rel.Length == 0 ? root.trm : root.trm.Find(rel);
                        assign(trm == null ? null : ft == typeof(GameObject) ? trm.gameObject : (object)trm.gameObject.GetComponent(ft));
                    });
                    continue;
                }
                assign(Value(p.Value, ft, root));
            }
        }

        static object Value(JsonElement e, Type t, GameObject root)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(double.Parse(e.GetRawText(), CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Value(x, t.GetElementType(), root)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) l.Add(Value(x, t.GetGenericArguments()[0], root));
                return l;
            }
            var o = Host.New(t);
            Set(o, e, root);
            return o;
        }

        /// <summary>
        /// Types are found by full name over loaded and referenced assemblies and cached, and an
        /// unknown name throws TypeLoadException.
        /// </summary>
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            t = loaded.Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            foreach (var r in loaded.SelectMany(a => a.GetReferencedAssemblies()))
                if (t == null) try { t = Assembly.Load(r).GetType(name); } catch (Exception) { }
            return types[name] = t ?? throw new TypeLoadException("Resources: no type " + name);
        }
    }
}
