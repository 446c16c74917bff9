// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). No rendering: it keeps the hierarchy, activity, lookups,
// Instantiate, deferred Destroy and destroyed == null as the scripts rely on; Runtime.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        internal string _name;

        public string name
        {
            get { return this is Component c && c._go != null ? c._go._name : _name; }
            set { if (this is Component c && c._go != null) c._go._name = value; else _name = value; }
        }

        public override string ToString() { return name; }
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here; in
        /// Unity, Object.Equals goes through the same comparison as ==, where it is true.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        // A destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { if (!(obj is null)) Runtime.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!(obj is null)) Runtime.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Runtime.Clone(original, parent, true, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Runtime.Clone(original, parent, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in Runtime.FindAll<T>()) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return new List<T>(Runtime.FindAll<T>()).ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        readonly Transform _transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            _name = name;
            // Every object gets a RectTransform here; in Unity a new GameObject gets a plain
            // Transform, and only UI objects carry a RectTransform.
            _transform = new RectTransform();
            Attach(_transform);
            Runtime.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform._parent == null || _transform._parent._go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy) Runtime.ActivityChanged(this);
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Runtime.Added(c);
            return c;
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // The object itself first, then depth-first in child order; inactive objects are skipped.
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components) if (c is T t) list.Add(t);
            foreach (Transform child in go._transform._children) Collect(child._go, includeInactive, list);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T found = t._go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // A name, or a path of names ending at the object; active objects only.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Runtime.ActiveObjects()) if (Runtime.Matches(go, name)) return go;
            return null;
        }

        /// <summary>
        /// A tag with no object gives null; a tag that is not defined also gives null in this stub,
        /// unlike Unity, which throws for a tag missing from the tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Runtime.ActiveObjects()) if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public bool CompareTag(string t) { return _go.tag == t; }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>
        /// The setter stores the flag and calls nothing else; in Unity, changing enabled on an
        /// active object also calls OnEnable or OnDisable on the script.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isActiveAndEnabled { get { return _enabled && _go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        // Children by name or path, inactive ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool before = _go.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p._children.Add(this);
                if (p._go._asset) Runtime.MarkAsset(_go);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (before != _go.activeInHierarchy) Runtime.ActivityChanged(_go);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = Quaternion.Normalize(_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent == null ? v : _parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = (_parent == null ? p : _parent.InverseTransformPoint(p)) - _localPosition;
            v = Quaternion.Inverse(_localRotation) * v;
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }


        // Local space: turns after the present rotation, moves along the object's own axes.
        public void Rotate(float x, float y, float z) { localRotation = _localRotation * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 euler) { Rotate(euler.x, euler.y, euler.z); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    // Every object carries one; its anchors sit at the parent's centre, so anchoredPosition is the local x and y.
    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
    }
}
