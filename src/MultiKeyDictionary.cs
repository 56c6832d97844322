/*
 * Two-level dictionary: an outer key maps to an inner dictionary from a second key to the value.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Hides the base indexer. Reading a missing outer key adds an empty inner dictionary, so
    /// lookups also grow the map.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> value;
            TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// Checks both keys without creating entries; an unknown outer key leaves value null and
    /// returns false.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> value;
        TryGetValue(key1, out value);
        if (value == null)
            return false;

        return value.ContainsKey(key2);
    }
}
