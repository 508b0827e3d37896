// Stand-in for the FileBasedPrefs library: integers kept in a file under Application.persistentDataPath,
// written on every set.
using UnityEngine;

public static class FileBasedPrefs
{
    const string file = "FileBasedPrefs.json";

    public static int GetInt(string key, int defaultValue) => Prefs.Load<int>(file).TryGetValue(key, out var v) ? v : defaultValue;

    public static void SetInt(string key, int value)
    {
        var values = Prefs.Load<int>(file);
        values[key] = value;
        Prefs.Store(file, values);
    }
}
