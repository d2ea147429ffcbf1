/*
 * Serializable key/value entries for inspector-edited maps, plus Get extensions that scan linearly
 * and return the first matching entry's value, or null when no key matches.
 */
using System.Collections.Generic;

[System.Serializable]
public class StringEntrySingle
{
    public string key;
    public string value;
}

[System.Serializable]
public class StringEntryMulti
{
    public string key;
    public string[] values;
}

public static class MapExtensions
{
    public static string Get(this IEnumerable<StringEntrySingle> map, string key)
    {
        foreach (StringEntrySingle x in map)
        {
            // Equals is called on the argument, so a null key argument throws, while an entry
            // whose key is null simply never matches.
            if (key.Equals(x.key))
            {
                return x.value;
            }
        }
        return null;
    }

    public static string[] Get(this IEnumerable<StringEntryMulti> map, string key)
    {
        foreach (StringEntryMulti x in map)
        {
            if (key.Equals(x.key))
            {
                return x.values;
            }
        }
        return null;
    }
}
