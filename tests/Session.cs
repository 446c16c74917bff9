using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game for one test: a fresh engine, a fresh PlayerPrefs file and the game's statics as
/// they stood when it loaded; the game starts through the host, as the program does. A script's exception
/// fails the test.
/// </summary>
public sealed class Session : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> _statics = Snapshot();

    public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly StringWriter _out = new StringWriter();
    public readonly Host Host;

    public Session(bool start = true)
    {
        Engine.Reset(PrefsPath);
        foreach (KeyValuePair<FieldInfo, object> s in _statics)
        {
            s.Key.SetValue(null, s.Value is ICollection && !(s.Value is Array) ? Activator.CreateInstance(s.Value.GetType()) : s.Value);
        }
        UnityEngine.Random.InitState(1);
        Host = new Host(_out);
        if (start) Host.Start();
    }

    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        IEnumerable<Type> types = typeof(LayerMgr).Assembly.GetTypes().Concat(new[] { typeof(UPLTVAdsHelper), typeof(EventSystem) });
        return types.Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
    }

    /// <summary>
    /// Plays host commands, one a line or separated by '|', and returns what they printed.
    /// </summary>
    public string Play(string commands)
    {
        int from = _out.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n', '|')) Host.Do(line);
        return _out.ToString().Substring(from);
    }

    public static GameObject Find(string name) { return Host.Find(name); }
    public static T Find<T>(string name) { return Host.Find(name).GetComponent<T>(); }

    public void Dispose()
    {
        File.Delete(PrefsPath);
        Assert.Empty(Engine.Errors);
        Assert.DoesNotContain("cannot", _out.ToString());
    }
}
