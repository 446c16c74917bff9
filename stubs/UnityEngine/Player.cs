// Stand-in for the Unity player's services (UnityEngine.Time, Input, KeyCode, Screen, Debug, Application,
// PlayerPrefs, JsonUtility, Resources): scaled time, the pointer and keys the host sets, a 640 x 1136
// screen, PlayerPrefs kept in a file, JSON of public and [SerializeField] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's per-frame services from state the host sets. Advance moves both clocks
    /// once per frame. Presses and keys recorded between frames show up only after BeginFrame and
    /// are cleared by EndFrame. PlayerPrefs loads lazily from its JSON file and writes back only
    /// when dirty, and JsonUtility walks serialized fields by reflection in both directions.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        static double _time, _unscaledTime;
        public static float time { get { return (float)_time; } }
        public static float unscaledTime { get { return (float)_unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = 0;
            _time = _unscaledTime = 0;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is dt times timeScale with no cap, unlike Unity, which clamps it to
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            _time += (double)dt * timeScale;
            _unscaledTime += dt;
        }
    }

    /// <summary>
    /// Only these keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { None, Space, A, C, D, R, S, Escape }

    public static class Input
    {
        static bool _held, _pendingDown, _pendingUp, _down, _up;
        static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 ever reads as pressed here, unlike Unity, where buttons 1 and 2 report the
        /// right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && (_held || _down); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }

        internal static void Press(Vector3 at) { mousePosition = at; _held = true; _pendingDown = true; }
        internal static void Release() { _held = false; _pendingUp = true; }
        internal static void Key(KeyCode key) { _pendingKeys.Add(key); }

        internal static void Reset()
        {
            _held = _pendingDown = _pendingUp = _down = _up = false;
            _pendingKeys.Clear();
            _keys.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            _down = _pendingDown;
            _up = _pendingUp;
            _pendingDown = _pendingUp = false;
            _keys.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            _down = _up = false;
            _keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        // The address is recorded; nothing is opened.
        public static void OpenURL(string url) { Runtime.Opened.Add(url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> _data;
        static bool _dirty;
        internal static string Path = "playerprefs.json";

        static Dictionary<string, object> Data
        {
            get
            {
                if (_data != null) return _data;
                _data = new Dictionary<string, object>();
                if (File.Exists(Path))
                {
                    foreach (KeyValuePair<string, JsonNode> e in JsonNode.Parse(File.ReadAllText(Path)).AsObject())
                    {
                        JsonObject v = e.Value.AsObject();
                        if (v.ContainsKey("i")) _data[e.Key] = (int)v["i"];
                        else if (v.ContainsKey("f")) _data[e.Key] = (float)v["f"];
                        else _data[e.Key] = (string)v["s"];
                    }
                }
                return _data;
            }
        }

        internal static void Reset(string path) { Path = path; _data = null; _dirty = false; }

        /// <summary>
        /// Runtime.Frame calls this at the end of every frame, so changed prefs reach the file
        /// without Save; Unity writes them to disk only on Save or when the application quits.
        /// </summary>
        internal static void Flush()
        {
            if (!_dirty) return;
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<string, object> e in Data)
            {
                JsonObject v = new JsonObject();
                if (e.Value is int i) v["i"] = i;
                else if (e.Value is float f) v["f"] = f;
                else v["s"] = (string)e.Value;
                o[e.Key] = v;
            }
            File.WriteAllText(Path, o.ToJsonString());
            _dirty = false;
        }

        static void Set(string key, object value) { Data[key] = value; _dirty = true; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) _dirty = true; }
        public static void Save() { Flush(); }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return obj == null ? string.Empty : Write(obj).ToJsonString(); }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            JsonNode node;
            try { node = JsonNode.Parse(json); }
            catch (Exception e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            return (T)Read(node, typeof(T));
        }

        // Public fields and [SerializeField] ones, down the class chain; properties are not serialized.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Object).IsAssignableFrom(f.FieldType)
                        && !typeof(IDictionary).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static JsonNode Write(object value)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is string s) return JsonValue.Create(s);
            if (value is bool b) return JsonValue.Create(b);
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (t.IsPrimitive || value is decimal) return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (value is IList list)
            {
                JsonArray a = new JsonArray();
                foreach (object item in list) a.Add(Write(item));
                return a;
            }
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(t)) o[f.Name] = Write(f.GetValue(value));
            return o;
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return (string)node;
            if (type == typeof(bool)) return (bool)node;
            if (type.IsEnum) return Enum.ToObject(type, (long)(double)node);
            if (type.IsPrimitive) return Convert.ChangeType((double)node, type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                JsonArray a = node.AsArray();
                Array arr = Array.CreateInstance(type.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) arr.SetValue(Read(a[i], type.GetElementType()), i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in node.AsArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            object obj = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            JsonObject o = node.AsObject();
            foreach (FieldInfo f in Fields(type))
                if (o.ContainsKey(f.Name)) f.SetValue(obj, Read(o[f.Name], f.FieldType));
            return obj;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { Object o; return Runtime.Assets.TryGetValue(path, out o) ? o : null; }

        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is GameObject go && !typeof(GameObject).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return o as T;
        }

        /// <summary>
        /// Nothing is unloaded in this stub, unlike Unity, which frees assets that nothing
        /// references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
