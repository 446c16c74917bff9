// The stand-in's calls that only the host makes, together in one place: register the build's scenes
// and load one, run frames, set the pointer and keys, report contacts, and, for the scene builders (which
// stand where Unity's scene and prefab files would), keep prefabs out of play, register assets for
// Resources and give an animator the clips its controller asset would hold.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        public static IReadOnlyList<string> Played { get { return Runtime.Played; } }
        public static IReadOnlyList<string> Opened { get { return Runtime.Opened; } }
        public static IReadOnlyList<string> Errors { get { return Runtime.Errors; } }
        public static IEnumerable<GameObject> ActiveObjects { get { return Runtime.ActiveObjects(); } }

        // A fresh engine, keeping PlayerPrefs in the given file.
        public static void Reset(string prefsPath)
        {
            Runtime.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset(prefsPath);
            DG.Tweening.Tween.Reset();
        }

        public static void RegisterScene(int index, Action build) { Runtime.Scenes[index] = build; }
        public static void LoadScene(int index) { Runtime.LoadScene(index); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Runtime.Frame(FrameTime);
        }

        public static void Press(float x, float y) { Input.Press(new Vector3(x, y, 0)); }
        public static void Move(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void Release() { Input.Release(); }
        public static void Key(KeyCode key) { Input.Key(key); }

        // The pointer goes down on the object, and its pointer-down handlers run.
        public static void PointerDown(GameObject go)
        {
            Vector2 at = ScreenPoint(go);
            Input.Press(at);
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                Runtime.Run(() => h.OnPointerDown(new PointerEventData { position = at }));
        }

        // Screen pixels of an object, through the camera of its canvas where it has one.
        public static Vector2 ScreenPoint(GameObject go)
        {
            Camera cam = CameraOf(go);
            Vector3 p = go.transform.position;
            return cam == null ? (Vector2)p : (Vector2)cam.WorldToScreenPoint(p);
        }

        public static void Place(GameObject go, float x, float y)
        {
            Camera cam = CameraOf(go);
            Vector3 world = cam == null ? new Vector3(x, y, 0) : cam.ScreenToWorldPoint(new Vector3(x, y, 0));
            go.transform.position = new Vector3(world.x, world.y, go.transform.position.z);
        }

        static Camera CameraOf(GameObject go)
        {
            Canvas canvas = go.GetComponentInParent<Canvas>();
            return canvas == null ? null : canvas.worldCamera;
        }

        public static bool Contact(GameObject a, GameObject b) { return Runtime.Contact(a, b); }
        public static void Apart(GameObject a, GameObject b) { Runtime.Apart(a, b); }

        public static T Prefab<T>(T asset) where T : Object
        {
            Runtime.MarkAsset(asset as GameObject ?? ((Component)(Object)asset).gameObject);
            return asset;
        }

        public static void Asset(string name, Object asset) { Runtime.Assets[name] = asset; }

        // when: "" for the clip that starts on activation, "param=value" for one that starts on that value,
        // or a trigger's name.
        public static void Clip(Animator animator, string when, float length, params string[] events)
        {
            AnimClip clip = new AnimClip { Length = length, Events = events };
            int eq = when.IndexOf('=');
            if (eq > 0) { clip.Param = when.Substring(0, eq); clip.Value = int.Parse(when.Substring(eq + 1)); }
            else if (when.Length > 0) clip.Trigger = when;
            animator._clips.Add(clip);
        }
    }
}
