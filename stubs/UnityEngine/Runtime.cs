// Stand-in for the Unity engine's player loop: the lifecycle messages (Awake, Start, Update, OnDestroy),
// messages by name to the most derived method, Invoke, coroutines, Instantiate's copy, deferred Destroy,
// trigger contacts, and scene loading. Only Engine.cs (the host's calls) and the other stand-ins use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Frame advances time and input, then sends trigger stays, Start, Update, due Invoke calls and
    /// coroutine steps, ticks animators and tweens, and finally runs queued destroys, any pending
    /// scene load and the prefs flush. Flags on each object (_awoken, _started, _destroyed) keep
    /// Awake and Start to once. _suspend and Building hold back Awake while Clone copies a tree or
    /// a scene builder runs, and Wake afterwards catches up on whatever was skipped.
    /// </summary>
    internal static class Runtime
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static bool Building;
        static int _suspend;

        class Invocation { public MonoBehaviour Target; public string Method; public double At; public float Repeat; }
        class Routine { public MonoBehaviour Owner; public IEnumerator Body; public double At; public bool Realtime; public int Frame; }
        class Pair { public Collider2D A; public Collider2D B; }

        static List<Invocation> _invokes = new List<Invocation>();
        static List<Routine> _routines = new List<Routine>();
        static List<Object> _destroys = new List<Object>();
        static List<Pair> _pairs = new List<Pair>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static int PendingScene = -1;
        internal static List<string> Played = new List<string>();
        internal static List<string> Opened = new List<string>();
        internal static List<string> Errors = new List<string>();

        internal static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            Objects = new List<GameObject>();
            _invokes = new List<Invocation>();
            _routines = new List<Routine>();
            _destroys = new List<Object>();
            _pairs = new List<Pair>();
            Scenes = new Dictionary<int, Action>();
            Assets = new Dictionary<string, Object>();
            PendingScene = -1;
            Played = new List<string>();
            Opened = new List<string>();
            Errors = new List<string>();
            Building = false;
            _suspend = 0;
        }

        #region objects
        internal static void Register(GameObject go) { Objects.Add(go); }

        internal static void MarkAsset(GameObject go)
        {
            go._asset = true;
            Objects.Remove(go);
            foreach (Transform c in go.transform._children) MarkAsset(c._go);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject go in Objects.ToArray()) if (!go._destroyed && go.activeInHierarchy) yield return go;
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go._components.ToArray()) if (c is T t && !c._destroyed) yield return t;
        }

        internal static string PathOf(GameObject go)
        {
            Transform p = go.transform._parent;
            return p == null ? go.name : PathOf(p._go) + "/" + go.name;
        }

        internal static bool Matches(GameObject go, string name)
        {
            if (name.IndexOf('/') < 0) return go.name == name;
            string path = PathOf(go);
            return path == name || path.EndsWith("/" + name);
        }

        static bool Live(GameObject go) { return !go._asset && !go._destroyed; }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m && _suspend == 0 && !Building && Live(c._go) && c._go.activeInHierarchy) Awake(m);
        }

        static void Awake(MonoBehaviour m)
        {
            if (m._awoken || m._destroyed) return;
            m._awoken = true;
            Call(m, "Awake", null);
        }

        // Awake for what has not woken yet, and a fresh animator with its entry clip.
        internal static void Wake(GameObject go)
        {
            // Wake sends only Awake, while Unity also sends OnEnable after each Awake when an
            // object becomes active.
            if (go._destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour m) Awake(m);
                else if (c is Animator a) a.Restart();
            }
            foreach (Transform child in go.transform._children.ToArray()) Wake(child._go);
        }

        internal static void ActivityChanged(GameObject go)
        {
            if (Building || _suspend > 0 || !Live(go)) return;
            if (go.activeInHierarchy) Wake(go);
            else _routines.RemoveAll(r => r.Owner._go == go || IsUnder(r.Owner._go, go));
        }

        static bool IsUnder(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t._parent) if (t._go == root) return true;
            return false;
        }
        #endregion

        #region messages
        // The most derived method of that name, private ones too; with an argument, one that takes it.
        internal static MethodInfo Find(Type type, string name, Type arg)
        {
            string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.FullName);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsAssignableFrom(arg))) { found = mi; break; }
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static bool Call(Component target, string name, object arg)
        {
            MethodInfo mi = Find(target.GetType(), name, arg == null ? null : arg.GetType());
            if (mi == null) return false;
            Run(() => mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new object[] { arg }));
            return true;
        }

        // Unity logs a script's exception and goes on with the frame; so does the stand-in.
        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e.ToString());
                Console.Error.WriteLine(e);
            }
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            foreach (Component c in go._components.ToArray()) if (c is MonoBehaviour && !c._destroyed) Call(c, name, arg);
        }
        #endregion

        #region invoke and coroutines
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            _invokes.Add(new Invocation { Target = target, Method = method, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => i.Target == target && i.Method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner._go.activeInHierarchy) return null;
            Routine r = new Routine { Owner = owner, Body = body };
            _routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more = false;
            Run(() => more = r.Body.MoveNext());
            if (!more) { _routines.Remove(r); return; }
            object wait = r.Body.Current;
            r.Frame = Time.frameCount;
            r.Realtime = wait is WaitForSecondsRealtime;
            // Any other yielded value, a Coroutine or an AsyncOperation included, waits just one
            // frame here, whereas Unity waits for the nested coroutine or the operation to finish.
            if (wait is WaitForSeconds w) r.At = Time.time + w.seconds;
            else if (wait is WaitForSecondsRealtime rw) r.At = Time.unscaledTime + rw.seconds;
            else r.At = -1;
        }

        static bool Due(Routine r)
        {
            if (r.At < 0) return r.Frame < Time.frameCount;
            return (r.Realtime ? Time.unscaledTime : Time.time) >= r.At - 1e-6;
        }
        #endregion

        #region copy and destroy
        static readonly HashSet<Type> _engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject)
        };

        // Copies the whole tree; references that lead inside it point at the copies.
        internal static Object Clone(Object original, Transform parent, bool hasParent, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original)._go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            _suspend++;
            try
            {
                copy = CopyTree(src, map);
                copy._name = src._name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                Transform t = copy.transform;
                if (hasParent)
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t._localPosition = src.transform.position;
                    t._localRotation = src.transform.rotation;
                    t._localScale = src.transform.lossyScale;
                }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { _suspend--; }
            if (!Building) Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src._name) { layer = src.layer, tag = src.tag };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            map[from] = to;
            to._localPosition = from._localPosition;
            to._localRotation = from._localRotation;
            to._localScale = from._localScale;
            to._sizeDelta = from._sizeDelta;
            foreach (Component c in src._components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject cc = CopyTree(child._go, map);
                cc.transform._parent = to;
                to._children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every writable field is copied, private and unserialized ones too, unlike Unity's
            // Instantiate, which copies only serialized fields and leaves the rest at their
            // initial values.
            for (Type t = from.GetType(); t != null && !_engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { Object n; return map.TryGetValue(o, out n) ? n : o; }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map);
                return copy;
            }
            if (value is ICopyable c) return c.Copy();
            return value;
        }

        internal static void QueueDestroy(Object obj) { if (!_destroys.Contains(obj)) _destroys.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child._go);
                foreach (Component c in go._components.ToArray()) DestroyNow(c);
                Transform p = go.transform._parent;
                if (p != null) p._children.Remove(go.transform);
                go._destroyed = true;
                Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && m._awoken) Call(m, "OnDestroy", null);
                c._destroyed = true;
                if (!(c is Transform)) c._go._components.Remove(c);
            }
            else obj._destroyed = true;
        }
        #endregion

        #region contacts
        static Collider2D ColliderOf(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return null;
            Rigidbody2D body = go.GetComponent<Rigidbody2D>();
            if (body != null && !body.simulated) return null;
            // Only the first enabled collider of an object takes part in contacts, unlike Unity,
            // where each collider on it makes contacts of its own.
            foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) return c;
            return null;
        }

        /// <summary>
        /// Contacts begin only when the host calls this and no physics runs, whereas Unity detects
        /// overlaps itself during its physics step.
        /// </summary>
        internal static bool Contact(GameObject a, GameObject b)
        {
            Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
            if (ca == null || cb == null) return false;
            if (ca.isTrigger || cb.isTrigger)
            {
                if (!_pairs.Exists(p => (p.A == ca && p.B == cb) || (p.A == cb && p.B == ca))) _pairs.Add(new Pair { A = ca, B = cb });
                SendMessage(a, "OnTriggerEnter2D", cb);
                SendMessage(b, "OnTriggerEnter2D", ca);
            }
            else
            {
                SendMessage(a, "OnCollisionEnter2D", new Collision2D(cb));
                SendMessage(b, "OnCollisionEnter2D", new Collision2D(ca));
            }
            FlushDestroys();
            return true;
        }

        internal static void Apart(GameObject a, GameObject b)
        {
            Pair pair = _pairs.Find(p => (p.A._go == a && p.B._go == b) || (p.A._go == b && p.B._go == a));
            if (pair == null) return;
            _pairs.Remove(pair);
            SendMessage(pair.A._go, "OnTriggerExit2D", pair.B);
            SendMessage(pair.B._go, "OnTriggerExit2D", pair.A);
            FlushDestroys();
        }

        static void Stays()
        {
            foreach (Pair p in _pairs.ToArray())
            {
                if (!ReferenceEquals(ColliderOf(p.A._go), p.A) || !ReferenceEquals(ColliderOf(p.B._go), p.B)) { _pairs.Remove(p); continue; }
                SendMessage(p.A._go, "OnTriggerStay2D", p.B);
                SendMessage(p.B._go, "OnTriggerStay2D", p.A);
            }
        }
        #endregion

        #region frame
        /// <summary>
        /// No FixedUpdate call and no physics step happen in a frame, unlike Unity, which calls
        /// FixedUpdate at fixedDeltaTime intervals; trigger stays are sent here before Start and
        /// Update rather than during physics.
        /// </summary>
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            Stays();

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go._components)
                    if (c is MonoBehaviour m && m._enabled && m._awoken) live.Add(m);
            foreach (MonoBehaviour m in live)
            {
                if (m._started || !m.isActiveAndEnabled || m._destroyed) continue;
                m._started = true;
                Call(m, "Start", null);
            }
            foreach (MonoBehaviour m in live)
                if (m._started && m.isActiveAndEnabled && !m._destroyed) Call(m, "Update", null);

            foreach (Invocation i in _invokes.ToArray())
            {
                for (int n = 0; n < 100 && _invokes.Contains(i) && i.At <= Time.time + 1e-6; n++)
                {
                    if (i.Target._destroyed) { _invokes.Remove(i); break; }
                    if (i.Repeat > 0) i.At += i.Repeat; else _invokes.Remove(i);
                    Call(i.Target, i.Method, null);
                }
            }

            foreach (Routine r in _routines.ToArray())
            {
                if (!_routines.Contains(r)) continue;
                if (r.Owner._destroyed || !r.Owner._go.activeInHierarchy) { _routines.Remove(r); continue; }
                if (Due(r)) Step(r);
            }

            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go._components.ToArray())
                    if (c is Animator a && a.enabled && !a._destroyed) a.Tick();

            DG.Tweening.Tween.UpdateAll(Time.deltaTime);

            FlushDestroys();
            if (PendingScene >= 0) LoadScene(PendingScene);
            PlayerPrefs.Flush();
            Input.EndFrame();
        }

        internal static void FlushDestroys()
        {
            List<Object> due = _destroys;
            _destroys = new List<Object>();
            foreach (Object d in due) DestroyNow(d);
        }

        // The present scene's objects go, then the builder of that index makes the next one and it wakes.
        internal static void LoadScene(int index)
        {
            PendingScene = -1;
            foreach (GameObject go in Objects.ToArray()) if (go.transform._parent == null) DestroyNow(go);
            foreach (Object asset in Assets.Values) asset._destroyed = true;
            Assets.Clear();
            _invokes.Clear();
            _routines.Clear();
            _destroys.Clear();
            _pairs.Clear();
            Building = true;
            try { Scenes[index](); }
            finally { Building = false; }
            foreach (GameObject go in Objects.ToArray()) if (go.transform._parent == null) Wake(go);
        }
        #endregion
    }

    // What a copied field holds that the copy must not share (listeners, for one).
    internal interface ICopyable
    {
        object Copy();
    }

    public sealed class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction { }
}
