// Stand-in for Easy Save 2's ES2: saved data under Application.persistentDataPath/ES2, one file a key, one value a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static string PathOf(string key) { return Path.Combine(Application.persistentDataPath, "ES2", key + ".txt"); }

    public static bool Exists(string key) { return File.Exists(PathOf(key)); }

    public static List<T> LoadList<T>(string key)
    {
        if (!Exists(key)) throw new FileNotFoundException("ES2: no data saved under '" + key + "'", PathOf(key));
        return File.ReadAllLines(PathOf(key)).Where(l => l.Length > 0)
            .Select(l => (T)Convert.ChangeType(l, typeof(T), CultureInfo.InvariantCulture)).ToList();
    }
}
