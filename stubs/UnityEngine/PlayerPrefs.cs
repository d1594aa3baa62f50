// A stand-in for the game engine, not the real thing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";
    internal static Dictionary<string, string> s_values;

    static Dictionary<string, string> Values => s_values ??= File.Exists(FileName) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();

    static T Get<T>(string key, T defaultValue) where T : IParsable<T> => Values.TryGetValue(key, out string text) && T.TryParse(text, CultureInfo.InvariantCulture, out T value) ? value : defaultValue;

    /// <summary>
    /// Every change rewrites a JSON file in the working directory at once; Unity holds changes
    /// until Save or quit.
    /// </summary>
    static void Set(string key, IConvertible value)
    {
        string text = value.ToString(CultureInfo.InvariantCulture);
        if (!Values.TryGetValue(key, out string old) || old != text)
        {
            Values[key] = text;
            Save();
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);

    public static void SetInt(string key, int value) => Set(key, value);

    public static void SetFloat(string key, float value) => Set(key, value);

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(Values));
}
