/*
 * Extends Dictionary with mList, a list of keys in insertion order, so callers can walk the
 * entries by position. The new members hide the base ones, so the list stays in step only when
 * calls go through the DictionaryEx type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class DictionaryEx<TKey, TValue> : Dictionary<TKey, TValue>
{
    public List<TKey> mList = new List<TKey>();
    public void Add(TKey tkey, TValue tvalue)
    {
        mList.Add(tkey);
        base.Add(tkey, tvalue);
    }
    new public bool Remove(TKey tkey)
    {
        mList.Remove(tkey);
        return base.Remove(tkey);

    }
    new public TValue this[TKey tkey]
    {
        get { return base[tkey]; }
        set
        {
            // ContainsKey here searches mList linearly rather than the hash table.
            if (ContainsKey(tkey))
                base[tkey] = value;
            else
                Add(tkey, value);

        }
    }

    new public bool ContainsKey(TKey tkey)
    {
        return mList.Contains(tkey);
    }

    new public void Clear()
    {
        mList.Clear();
        base.Clear();
    }
}
