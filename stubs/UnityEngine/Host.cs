// Host API (not Unity's): drives the engine stand-in's world: frames, messages, destroys, Instantiate copies.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double fixedTime;
        internal static int mainThread = Environment.CurrentManagedThreadId;
        internal static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        // Exceptions thrown by messages and coroutines (logged and swallowed as the engine does).
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            later.Clear();
            Errors.Clear();
            posted.Clear();
            mainThread = Environment.CurrentManagedThreadId;
            fixedTime = 0;
            Time.Reset();
            SceneManager.Clear();
            Resources.Clear();
            Application.OpenedUrls.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-5f; t += 1f / 60f) Frame(1f / 60f);
        }

        public static void Frame(float seconds)
        {
            mainThread = Environment.CurrentManagedThreadId;
            while (posted.TryDequeue(out var done)) Guard(done);
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            // Unlike Unity, which clamps the frame time by Time.maximumDeltaTime, the full scaled
            // time is used, so one long frame runs every FixedUpdate step it owes below.
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaled += seconds;
            Time.now += Time.deltaTime;
            foreach (var c in Live()) if (!c.started && c.onEnabled) { c.started = true; Call(c, "Start"); }
            fixedTime += Time.deltaTime;
            var dt = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            Time.deltaTime = dt;
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) Destroy(o, true);
            }
            var ops = later.ToArray();
            later.Clear();
            foreach (var op in ops) Guard(op);
        }

        public static void Send(GameObject go, string message, object arg = null)
        {
            if (go == null || !go.activeInHierarchy) return;
            // Disabled Behaviours are skipped here, while Unity still delivers collision messages
            // and SendMessage to disabled MonoBehaviours.
            foreach (var c in go.components.ToArray())
                if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) Call(c, message, arg, true);
        }

        internal static void Later(Action a) { later.Add(a); }
        internal static void Register(GameObject go) { objects.Add(go); }

        static IEnumerable<Component> Live()
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (!c.destroyed) yield return c;
        }

        static void Each(string message)
        {
            foreach (var c in Live()) if (c.started && c.onEnabled) Call(c, message);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Fail(e); }
        }

        static void Fail(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Debug.LogError(e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => (x.Name == name || x.Name.EndsWith("." + name)) && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        static void Call(Component c, string name, object arg = null, bool send = false)
        {
            var m = send && arg != null ? FindMethod(c.GetType(), name, 1) : null;
            if (m == null) m = FindMethod(c.GetType(), name, 0);
            if (m == null && send) m = FindMethod(c.GetType(), name, 1);
            if (m == null) return;
            bool one = m.GetParameters().Length == 1;
            try
            {
                var r = m.Invoke(c, one ? new[] { arg } : null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (Exception e) { Fail(e); }
        }

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken && go.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
                bool want = go.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled);
                if (want && !c.onEnabled) { c.onEnabled = true; Call(c, "OnEnable"); }
                else if (!want && c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
            }
            if (!go.activeInHierarchy)
                foreach (var r in routines) if ((object)r.owner.go == go) r.done = true;
            foreach (var ch in go.trm.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = mb };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (var r in routines) if ((object)r.owner == mb) r.done = true;
        }

        static void Step(Coroutine r)
        {
            while (!r.done)
            {
                if (r.stack.Count == 0) { r.done = true; break; }
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Fail(ex); r.done = true; break; }
                if (!more) { r.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator n) { r.stack.Push(n); continue; }
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds w) r.until = Time.now + w.seconds;
                else if (y is WaitForSecondsRealtime rt) r.until = Time.unscaled + rt.seconds;
                break;
            }
            if (r.done) routines.Remove(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; routines.Remove(r); continue; }
                var w = r.wait;
                // Any other yield, WaitForFixedUpdate included, resumes after the next Update;
                // Unity resumes WaitForFixedUpdate after the physics step instead.
                bool ready = w is WaitForEndOfFrame ? endOfFrame : !endOfFrame && r.frame < Time.frameCount && (w switch
                {
                    WaitForSeconds _ => Time.now >= r.until - 1e-6,
                    WaitForSecondsRealtime _ => Time.unscaled >= r.until - 1e-6,
                    Coroutine c => c.done,
                    AsyncOperation op => op.isDone,
                    _ => true
                });
                if (ready) Step(r);
            }
        }

        internal static void Destroy(Object o, bool now)
        {
            if (o == null) return;
            if (!now && (o is GameObject || o is Component)) { if (!doomed.Contains(o)) doomed.Add(o); return; }
            if (o is GameObject go) Kill(go);
            else if (o is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { Kill(c.go); return; }
                if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                StopRoutines(c as MonoBehaviour);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            var all = go.trm.FindAll();
            foreach (var g in all)
                foreach (var c in g.components.ToArray()) if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            foreach (var r in routines) if (r.owner.go.destroyed) r.done = true;
            var p = go.trm.parentTrm;
            if ((object)p != null) p.children.Remove(go.trm);
            Send(p?.gameObject, "OnTransformChildrenChanged");
        }

        internal static void DontDestroy(Object o)
        {
            var go = o is Component c ? c.go : o as GameObject;
            if (go == null) return;
            go = go.trm.root.gameObject;
            go.ownScene = SceneData.dontDestroy ?? (SceneData.dontDestroy = new SceneData("DontDestroyOnLoad") { isLoaded = true });
        }

        internal static Object Find(Type type)
        {
            foreach (var c in Live()) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static GameObject[] Roots(SceneData s)
        {
            return objects.Where(g => !g.destroyed && (object)g.trm.parentTrm == null && g.ownScene == s && s != null).ToArray();
        }

        internal static Object Copy(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var o = (Object)New(original.GetType());
                CopyFields(original, o, map, 0);
                o.objName = original.name + "(Clone)";
                return o;
            }
            var src = original is Component oc ? oc.go : (GameObject)original;
            var root = Clone(src, map);
            root.objName = src.objName + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            if ((object)parent != null)
            {
                root.trm.parentTrm = parent;
                parent.children.Add(root.trm);
            }
            else root.ownScene = SceneData.Active;
            Refresh(root);
            Send(parent?.gameObject, "OnTransformChildrenChanged");
            return map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.objName, null) { active = src.active, layer = src.layer };
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var d = c is Transform ? (c is RectTransform ? go.Attach(typeof(RectTransform)) : go.trm) : go.Attach(c.GetType());
                if (c is Behaviour b) ((Behaviour)d).SetEnabledQuiet(b.enabled);
                map[c] = d;
            }
            go.trm.CopyValues(src.trm);
            foreach (var ch in src.trm.children)
            {
                var cc = Clone(ch.gameObject, map);
                cc.trm.parentTrm = go.trm;
                go.trm.children.Add(cc.trm);
            }
            return go;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // As the engine's serializer does, a new component or asset gets empty lists and arrays and fresh instances of
        // serializable classes in its serialized fields that hold none.
        internal static void Defaults(object o, int depth = 0)
        {
            for (var t = o.GetType(); t != null && !Core(t) && !Engine(t); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsStatic || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    var v = f.GetValue(o);
                    var ft = v == null ? f.FieldType : v.GetType();
                    bool plain = depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && (Engine(ft) || ft.Namespace == null || !ft.Namespace.StartsWith("System"));
                    if (v != null) { if (plain && !Engine(ft)) Defaults(v, depth + 1); continue; }
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (plain)
                    {
                        v = New(ft);
                        Defaults(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        internal static bool Engine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static bool Core(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !Core(t); t = t.BaseType)
            {
                bool engine = Engine(t);
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    var v = CopyValue(f.GetValue(src), map, depth, out bool ok);
                    if (ok) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            ok = !(v is Delegate) && depth < 10;
            if (!ok) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1, out bool k); if (k) r.SetValue(e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var e = CopyValue(x, map, depth + 1, out bool k); if (k) l.Add(e); }
                return l;
            }
            bool engine = Engine(t);
            if (engine && t.IsValueType) return v;
            ok = engine || (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")));
            if (!ok) return null;
            var d = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            CopyFields(v, d, map, depth + 1);
            return d;
        }
    }
}
