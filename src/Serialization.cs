/*
 * Wraps a dictionary as two parallel lists so that JsonUtility, which cannot write dictionaries
 * itself, can serialize it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 把字典转成键、值两个列表，供JsonUtility.ToJson使用
/// </summary>
[Serializable]
public class Serialization<TKey, TValue>
{
    public List<TKey> keys;
    public List<TValue> values;

    public Serialization(Dictionary<TKey, TValue> dict)
    {
        // Keys and Values enumerate in matching order, so keys[i] pairs with values[i].
        keys = new List<TKey>(dict.Keys);
        values = new List<TValue>(dict.Values);
    }
}
