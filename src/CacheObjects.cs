using System;
using System.Collections.Generic;

/// <summary>
/// Objects kept for the whole run, by name.
/// </summary>
public class CacheObjects
{
    private static Dictionary<string, object> foreverCache = new Dictionary<string, object>();

    public static void PushForeverCache(string name, object obj)
    {
        foreverCache[name] = obj;
    }
}
