/*
 * Serves int and string values from a cached store read from one PlayerPrefs entry. Every set or
 * delete rewrites that store's JSON in full under the same key.
 */
using System.Collections.Generic;
using UnityEngine;

// Values kept in one dictionary, written through to PlayerPrefs as JSON under one key.
public static class PlayerPrefsDict
{
    private const string Key = "PlayerPrefsDict";

    private class Store
    {
        public Dictionary<string, string> values = new Dictionary<string, string>();
    }

    private static Store store;
    private static string loadedPath;

    // Loaded on first use, and again when the save folder changes.
    private static Dictionary<string, string> Values
    {
        get
        {
            if (store == null || loadedPath != Application.persistentDataPath)
            {
                loadedPath = Application.persistentDataPath;
                // With nothing saved, "{}" gives a store with an empty dictionary.
                store = JsonUtility.FromJson<Store>(PlayerPrefs.GetString(Key, "{}"));
            }
            return store.values;
        }
    }

    private static void Write()
    {
        // PlayerPrefs.Save is not called here, so writing to disk follows Unity's own saving of
        // PlayerPrefs.
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(store));
    }

    public static int GetInt(string key, int defaultValue)
    {
        string value;
        // A missing key gives the default, e.g. 5; a stored value that is not an integer makes
        // int.Parse throw.
        return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        // Ints are kept as decimal text, so GetString on the same key returns e.g. "42".
        SetString(key, value.ToString());
    }

    public static string GetString(string key, string defaultValue)
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Values[key] = value;
        Write();
    }

    public static void DeleteKey(string key)
    {
        Values.Remove(key);
        Write();
    }
}
