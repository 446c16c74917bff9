using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps a list for JsonUtility, which writes objects only.
/// </summary>
[Serializable]
public class Serialization<T>
{
    [SerializeField]
    List<T> target;

    public Serialization(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }
}

/// <summary>
/// Wraps a dictionary for JsonUtility as two lists, its keys and its values in the same order.
/// </summary>
[Serializable]
public class Serialization<TKey, TValue>
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    public Serialization(Dictionary<TKey, TValue> target)
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> target = new Dictionary<TKey, TValue>();
        for (int i = 0; i < keys.Count; i++)
        {
            target[keys[i]] = values[i];
        }
        return target;
    }
}
