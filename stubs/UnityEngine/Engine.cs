// Stand-in for the Unity player loop (UnityEngine): object registry, messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // NonSerialized and Serializable are read as Unity reads them

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static Action<float> TweenUpdate;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static int phase; // 1 once the end-of-frame phase has begun
        static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        // The clock advances first, so frame n runs at Time.time = n / 60 (Unity's first frame is past 0 too).
        public static void Frame()
        {
            Time.frames++;
            Time.t += Time.deltaTime;
            Time.rt += FrameTime;
            phase = 0;
            // Unity runs physics and FixedUpdate on a fixed timestep, zero or more times per
            // frame; here physics steps exactly once per frame and FixedUpdate is never sent.
            Guard(Physics.Step);
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start", null); }
            Broadcast("Update");
            RunCoroutines(false);
            var tu = TweenUpdate;
            if (tu != null) Guard(() => tu(Time.deltaTime));
            Broadcast("LateUpdate");
            phase = 1;
            // Unity resumes WaitForEndOfFrame coroutines after rendering and OnGUI; here they
            // resume before the OnGUI broadcast.
            RunCoroutines(true);
            Guard(GUI.BeginFrame);
            Broadcast("OnGUI");
            var pend = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in pend) DestroyNow(o);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused, false);
        public static void Quit() => Broadcast("OnApplicationQuit", null, false);

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) foreach (var g in Tree(r)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var b in behaviours) b.destroyed = true;
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Time.t = Time.rt = 0; Time.frames = 0; Time.timeScale = 1f; phase = 0;
        }

        internal static void SendMessageTo(GameObject go, string method, object arg)
        {
            if (Object.Dead(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.live && !b.destroyed) Send(b, method, arg);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Broadcast(string method) => Broadcast(method, null, true);
        static void Broadcast(string method, object arg, bool startedOnly)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.destroyed && (b.started || !startedOnly)) Send(b, method, arg);
        }

        // Most-derived declaration wins; a message with an argument may also be declared without it.
        static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            if (messages.TryGetValue((type, name, withArg), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = mi.Name == name && !mi.IsGenericMethodDefinition ? mi.GetParameters().Length : -1;
                    if (n == 0 || (n == 1 && withArg)) { m = mi; if (n == 1 || !withArg) break; }
                }
            messages[(type, name, withArg)] = m;
            return m;
        }

        internal static void Send(object target, string name, object arg)
        {
            var m = FindMessage(target.GetType(), name, arg != null);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Unity accepts an IEnumerator return as a coroutine only from Start and some
                // event messages such as collision callbacks; here any message that returns one
                // starts a coroutine, Update and Awake included.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- activation ----
        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake", null); }
            if (b.enabled && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable", null); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed && go.activeInHierarchy) Wake(b);
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.active && ch.parentT == go.transform && go.activeInHierarchy) Activate(ch.go);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) StopAll(m);
                if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable", null); }
            }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.active) Deactivate(ch.go);
        }

        static List<GameObject> Tree(GameObject root)
        {
            var l = new List<GameObject> { root };
            for (int i = 0; i < l.Count; i++) foreach (var ch in l[i].transform.children) l.Add(ch.go);
            return l;
        }

        // ---- destroy ----
        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var all = Tree(go);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy", null);
                var t = go.transform;
                if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(go);
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour m) StopAll(m);
                if (comp is Behaviour b)
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable", null); }
                    if (b.awoken) Send(b, "OnDestroy", null);
                }
                comp.go.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.done) return;
                if (!more) { Finish(c, true); return; }
                object y = c.routine.Current;
                c.from = Time.frames;
                c.waitOn = null;
                if (y is WaitForSeconds ws) { c.kind = 1; c.until = Time.t + ws.seconds; }
                else if (y is WaitForSecondsRealtime wr) { c.kind = 2; c.until = Time.rt + wr.seconds; }
                else if (y is WaitForEndOfFrame) { c.kind = 3; c.until = Time.frames + phase; }
                else if (y is Coroutine co) { if (co.done) continue; c.kind = 4; c.waitOn = co; }
                else if (y is IEnumerator e)
                {
                    var ch = StartRoutine(c.owner, e);
                    if (ch.done) continue;
                    c.kind = 4; c.waitOn = c.child = ch;
                }
                else c.kind = 0;
                return;
            }
        }

        static void Finish(Coroutine c, bool natural)
        {
            c.done = true;
            if (c.child != null) StopRoutine(c.child);
            foreach (var p in coroutines.ToArray())
                if (p.waitOn == c && !p.done)
                {
                    p.waitOn = null;
                    if (natural) Step(p); else { p.kind = 0; p.from = Time.frames; }
                }
        }

        internal static void StopRoutine(Coroutine c) { if (!c.done) Finish(c, false); }

        internal static void StopAll(MonoBehaviour m)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)m && !c.done) StopRoutine(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.waitOn != null) continue;
                if (Object.Dead(c.owner)) { c.done = true; continue; }
                bool ready;
                if (endOfFrame) ready = c.kind == 3 && c.until <= Time.frames;
                else ready = Time.frames > c.from && (c.kind == 0 || (c.kind == 1 && Time.t >= c.until - 1e-6) || (c.kind == 2 && Time.rt >= c.until - 1e-6));
                if (ready) Step(c);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> pose)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return original.CloneAsset();
            var src = original is GameObject g0 ? g0 : ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            var t = root.transform;
            if (!Object.Dead(parent)) t.SetParent(parent, false);
            if (pose != null) { t.position = pose.Item1; t.rotation = pose.Item2; }
            else if (parent == null || worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            root.SetActive(src.active);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.active = false;
            if (parent != null) { g.transform.SetParent(parent, false); g.active = src.active; }
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            foreach (var c in src.components)
            {
                Component n;
                if (c is Transform) n = c.GetType() == typeof(Transform) ? g.transform : g.AddComponent(c.GetType());
                else
                {
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g;
                    g.components.Add(n);
                    if (n is Behaviour b) behaviours.Add(b);
                }
                map[c] = n;
            }
            foreach (var ch in src.transform.children) CloneTree(ch.go, g.transform, map);
            return g;
        }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return false;
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Fields of types in this stub assembly are all copied, private and readonly
                    // ones included, while game types follow Unity's serializer rule of writable
                    // public or [SerializeField] fields.
                    bool engine = t.Assembly == engineAssembly;
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    var v = CopyValue(f.GetValue(src), map, depth, engine);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool engine)
        {
            if (v == null) return null;
            if (v is Object o) return (o is GameObject || o is Component) && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate) return Skip;
            // Unity copies an event's persistent, inspector-set listeners and drops runtime ones;
            // this stub has no persistent listeners, so a clone gets a new empty event.
            if (IsUnityEvent(t)) return Activator.CreateInstance(t);
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), map, depth, engine); n.SetValue(x == Skip ? null : x, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var x = CopyValue(e, map, depth, engine); n.Add(x == Skip ? null : x); }
                return n;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && depth < 10)
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return engine ? v : Skip;
        }
    }
}
