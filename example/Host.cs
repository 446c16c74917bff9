using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

/// <summary>
/// The host: registers the build's two scenes, loads scene 0, and plays one command a line. Frames run
/// only on "wait"; the host plays the physics (contacts, stops, places) and the player's pointer and keys.
/// </summary>
public class Host
{
    readonly TextWriter _out;
    int _played;
    int _opened;

    public Host(TextWriter output)
    {
        _out = output;
    }

    public static void Start()
    {
        Engine.RegisterScene((int)LayerMgr.SceneType.SplashScene, SplashScene.Build);
        Engine.RegisterScene((int)LayerMgr.SceneType.GameScene, GameScene.Build);
        Engine.LoadScene(0);
    }

    public void Do(string line)
    {
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); break;
                case "click": Click(w[1]); break;
                case "press": Engine.Press(Number(w[1]), Number(w[2])); break;
                case "move": Engine.Move(Number(w[1]), Number(w[2])); break;
                case "release": Engine.Release(); break;
                case "down": Engine.PointerDown(Find(w[1])); break;
                case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "hit": if (!Engine.Contact(Find(w[1]), Find(w[2]))) _out.WriteLine("no contact: " + w[1] + " " + w[2]); break;
                case "apart": Engine.Apart(Find(w[1]), Find(w[2])); break;
                case "rest": Find(w[1]).GetComponent<Rigidbody2D>().velocity = Vector2.zero; break;
                case "put": Engine.Place(Find(w[1]), Number(w[2]), Number(w[3])); break;
                case "show": Show(); break;
                case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
                case "aim": Aim(w[1]); break;
                default: _out.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            _out.WriteLine("cannot " + line + ": " + e.Message);
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// An active object by name or by the end of its path; NAME#k takes the k-th match.
    /// </summary>
    public static GameObject Find(string name)
    {
        int k = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            k = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        GameObject found = Engine.ActiveObjects
            .Where(go => go.name == name || PathOf(go.transform).EndsWith("/" + name))
            .Skip(k - 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no active object " + name + (hash > 0 ? "#" + k : ""));
        return found;
    }

    // The scene maker's choice of RBG control: "hold" puts the hold-to-aim control in place of the swaying arrow.
    static void Aim(string control)
    {
        if (control != "hold") throw new ArgumentException("aim takes hold");
        GameRBGLayer layer = LayerMgr.Instance._gameRBGLayer;
        layer._arrowMgr.enabled = false;
        layer.GetComponentsInChildren<ArrowCtrlRBG2>(true)[0].enabled = true;
    }

    void Click(string name)
    {
        Button button = Find(name).GetComponent<Button>();
        if (button == null || !button.enabled) throw new ArgumentException(name + " is no active button");
        button.onClick.Invoke();
    }

    /// <summary>
    /// Each active layer or panel with its active texts and buttons (a button's sprite in brackets), then
    /// what played and what opened since the last show.
    /// </summary>
    void Show()
    {
        foreach (GameObject go in Engine.ActiveObjects.ToList())
        {
            if (go.GetComponent<XLayer>() == null && go.GetComponent<BaseUI>() == null) continue;
            _out.WriteLine("[" + go.name + "]");
            Text[] texts = go.GetComponentsInChildren<Text>().Where(t => t.enabled).ToArray();
            foreach (string text in Names(texts, go.transform).Zip(texts, (n, t) => n + ": " + t.text))
            {
                _out.WriteLine("  " + text);
            }
            Button[] buttons = go.GetComponentsInChildren<Button>();
            if (buttons.Length > 0)
            {
                _out.WriteLine("  buttons: " + string.Join(", ", Names(buttons, go.transform).Zip(buttons, (n, b) =>
                    b.image != null && b.image.overrideSprite != null ? n + "[" + b.image.overrideSprite.name + "]" : n)));
            }
        }
        if (Engine.Played.Count > _played) _out.WriteLine("played: " + string.Join(", ", Engine.Played.Skip(_played)));
        if (Engine.Opened.Count > _opened) _out.WriteLine("opened: " + string.Join(", ", Engine.Opened.Skip(_opened)));
        _played = Engine.Played.Count;
        _opened = Engine.Opened.Count;
    }

    // A name that repeats in the list takes its parent's name before it.
    static IEnumerable<string> Names(Component[] items, Transform root)
    {
        List<string> names = items.Select(i => i.name).ToList();
        return items.Select(i => names.Count(n => n == i.name) > 1 && i.transform.parent != root ? i.transform.parent.name + "/" + i.name : i.name);
    }
}
