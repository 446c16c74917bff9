/*
 * Provides static wrappers over Unity's PlayerPrefs. The save methods skip null or empty keys and
 * store bools as 1 or 0. Objects, lists and dictionaries are serialised with JsonUtility and
 * stored as strings. Readers return a default when the key is missing or empty. The JSON readers
 * catch any exception, log it, and return default or empty results. None of these methods calls
 * PlayerPrefs.Save.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPrefsHelper
{
    public static void SaveBoolData(string key, bool data)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        // GetBoolData treats only a stored 1 as true.
        if (data)
            PlayerPrefs.SetInt(key, 1);
        else
            PlayerPrefs.SetInt(key, 0);
    }

    public static void SaveIntData(string key, int data)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        PlayerPrefs.SetInt(key, data);
    }

    public static void SaveStringData(string key, string data)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        PlayerPrefs.SetString(key, data);
    }
    //默认的JsonUtility只支持一级JsonKey，多级JsonKey自行拼接写入
    //object支持单级结构的类型，system，vector之类
    public static void SaveObjectData(string key, object data)
    {
        string Json = JsonUtility.ToJson(data);
        // An empty JSON result skips the write, leaving any older value under the key. The key
        // check happens inside SaveStringData.
        if (string.IsNullOrEmpty(Json))
        {
            return;
        }
        SaveStringData(key, Json);
    }
    //LIST支持单级结构的类型的ListJson
    public static void SaveListData<T>(string key, List<T> data)
    {
        // JsonUtility cannot serialise a bare List or Dictionary as the top-level value, so both
        // are wrapped in Serialization types.
        string Json = JsonUtility.ToJson(new Serialization<T>(data));
        if (string.IsNullOrEmpty(Json))
        {
            return;
        }
        SaveStringData(key, Json);
    }
    //Dic支持单级结构的类型的ListJson
    public static void SaveDicData<Tkey, Tvalue>(string key, Dictionary<Tkey, Tvalue> data)
    {
        string Json = JsonUtility.ToJson(new Serialization<Tkey, Tvalue>(data));
        if (string.IsNullOrEmpty(Json))
        {
            return;
        }
        SaveStringData(key, Json);
    }


    public static int GetIntData(string key, int defaultValue = 0)
    {
        // Returns the caller's default for a missing key instead of PlayerPrefs' own fallback.
        if (string.IsNullOrEmpty(key) || !PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return PlayerPrefs.GetInt(key);
    }
    public static string GetStringData(string key, string defaultValue = "")
    {
        if (string.IsNullOrEmpty(key) || !PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return PlayerPrefs.GetString(key);
    }
    //默认的JsonUtility只支持一级JsonKey，二级JsonKey自行解析
    //object支持单级结构的类型，system，vector之类
    public static T GetObjectData<T>(string key)
    {

        try
        {
            // There is no key check here. Any failure while parsing ends in the catch, which logs
            // and returns default(T), so a class type comes back as null.
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        }
        catch
        {
            Debug.LogError("No such data!");
            return default(T);
        }
    }
    //List支持单级结构的类型的ListJson
    public static List<T> GetListData<T>(string key)
    {
        try
        {
            Serialization<T> t = JsonUtility.FromJson<Serialization<T>>(PlayerPrefs.GetString(key));
            // If FromJson yields null, ToList throws, and the catch returns an empty list instead.
            return t.ToList();
        }
        catch
        {
            Debug.LogError("No such data!");
            return new List<T>();
        }
    }
    //Dic支持单级结构的类型的ListJson
    public static Dictionary<Tkey, Tvalue> GetDicData<Tkey, Tvalue>(string key)
    {
        try
        {
            Serialization<Tkey, Tvalue> t = JsonUtility.FromJson<Serialization<Tkey, Tvalue>>(PlayerPrefs.GetString(key));
            return t.ToDictionary();
        }
        catch
        {
            Debug.LogError("No such data!");
            return new Dictionary<Tkey, Tvalue>();
        }
    }
    public static bool GetBoolData(string key)
    {
        if (string.IsNullOrEmpty(key) || !PlayerPrefs.HasKey(key))
        {
            return false;
        }
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }
}
