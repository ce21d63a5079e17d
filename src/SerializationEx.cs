/*
 * Rebuilds a dictionary from the parallel key and value lists that JsonUtility fills in when
 * reading.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// JsonUtility.FromJson读回Serialization写的键、值列表，再转回字典
/// </summary>
[Serializable]
public class SerializationEx<TKey, TValue>
{
    public List<TKey> keys;
    public List<TValue> values;

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();
        // Walks keys by index and needs values to have at least as many entries; a repeated key
        // keeps its last value, since the indexer overwrites.
        for (int i = 0; i < keys.Count; i++)
        {
            dict[keys[i]] = values[i];
        }
        return dict;
    }
}
