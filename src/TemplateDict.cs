/*
 * Holds one table of rows T keyed by K. Build and BuildString deserialize XML into the data array,
 * and BuildIni parses line-based text into it. Init then indexes the rows by their ITemplate<K>
 * key into dataMap. Lookups such as GetTemplate, Visit and Query read dataMap, so one of the Build
 * methods must run before Init and Init must run before any lookup. GetAll returns the raw rows,
 * duplicates included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class TemplateDict<K, T> : TemplateData
{
    /// <summary>
    /// These are the raw rows in source order; rows with duplicate keys stay here even though
    /// dataMap keeps only the first of each key.
    /// </summary>
    public T[] data;

    /// <summary>
    /// It always points at this object once set. GetData and GetTemplate read through it, so Init,
    /// Build or BuildString must have run first.
    /// </summary>
    protected TemplateDict<K, T> InstanceDic;
    private Dictionary<K, T> dataMap = new Dictionary<K, T>();

    public TemplateDict()
    {
    }

    public override void Init()
    {
        InstanceDic = this;
        if (InstanceDic.data != null)
        {
            InitInternal();
        }
    }

    public override void Build(TextAsset text)
    {
        InstanceDic = this;
        // PluginXmlUtil.Deserialize is expected to return a MyList<T>; any other result makes the
        // cast null and ToArray throws.
        MyList<T> list = PluginXmlUtil.Deserialize(typeof(MyList<T>), text.text) as MyList<T>;
        data = list.ToArray();
    }

    public override void BuildString(string text)
    {
        InstanceDic = this;
        MyList<T> list = PluginXmlUtil.Deserialize(typeof(MyList<T>), text) as MyList<T>;
        data = list.ToArray();
    }

    public override void BuildIni(string text)
    {
        List<T> list = new List<T>();
        // Text containing "=" is read as "key=value" lines split on "\r\n" or "\n"; otherwise
        // every "\r\n" line becomes both Key and Value. T needs settable string properties named
        // Key and Value, or SetValue throws.
        if (text.Contains("="))
        {
            string[] allRow = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int index = 0; index < allRow.Length; index++)
            {
                T t = System.Activator.CreateInstance<T>();
                Type tType = t.GetType();
                // The split is limited to 2 parts, so "a=b=c" gives Key "a" and Value "b=c". With
                // empty entries removed, "a=" or "=b" yields one part and the line is skipped.
                string[] strList = allRow[index].Split(new string[] { "=" }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (strList.Length == 2)
                {

                    PropertyInfo keyPropertyInfo = tType.GetProperty("Key");
                    keyPropertyInfo.SetValue(t, strList[0], null);
                    PropertyInfo valuePropertyInfo = tType.GetProperty("Value");
                    // A literal "[n]" in the value becomes a real newline.
                    valuePropertyInfo.SetValue(t, strList[1].Replace("[n]", "\n"), null);
                    list.Add(t);
                }

            }
        }
        else
        {
            string[] allRow = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int index = 0; index < allRow.Length; index++)
            {
                T t = System.Activator.CreateInstance<T>();
                Type tType = t.GetType();

                PropertyInfo keyPropertyInfo = tType.GetProperty("Key");
                keyPropertyInfo.SetValue(t, allRow[index], null);
                PropertyInfo valuePropertyInfo = tType.GetProperty("Value");
                valuePropertyInfo.SetValue(t, allRow[index], null);
                list.Add(t);
            }
        }
        // This replaces the rows but not the index; dataMap still reflects the previous data until
        // Init runs again.
        data = list.ToArray();
    }

    /// <summary>
    /// Gets the all data.
    /// </summary>
    /// <returns>The all data.</returns>
    public override IEnumerable<object> GetData()
    {
        // Rows are produced lazily, one per iteration, from the current array.
        if (InstanceDic.data == null)
        {
            yield break;
        }
        foreach (var row in InstanceDic.data)
        {
            yield return row;
        }
    }

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    /// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
    public override bool isEmpty()
    {
        return data == null || data.Length == 0;
    }

    protected bool InitInternal()
    {
        // Clearing first lets repeated Init calls rebuild the index from the current data instead
        // of adding to it.
        InstanceDic.dataMap.Clear();
        int iRow = 0;
        foreach (T t in (InstanceDic.data))
        {
            // iRow is 1-based to match the row numbers in the warning.
            iRow++;
            // T must implement ITemplate<K>; otherwise the cast yields null and GetKey throws.
            K key = (t as ITemplate<K>).GetKey();
            if (InstanceDic.dataMap.ContainsKey(key))
            {
                UnityEngine.Debug.LogWarning(string.Format("Dumplicated key {0} at {1} template, row {2}，<color=#FF00000>请相关策划注意！！！</color>",
                                 key, typeof(T).Name, iRow));
                // For keys 5, 7, 5, row 3 is logged and skipped. The map keeps row 1 for key 5,
                // and OnRowFinished is not called for row 3.
                continue;
            }
            InstanceDic.dataMap.Add(key, t);
            OnRowFinished(t);
        }
        // This runs once after all rows are indexed, so overrides can rely on dataMap being
        // complete.
        OnFinished();
        return true;
    }

    public override void InitTemplates()
    {
        // This iterates the raw array, so rows with duplicate keys are initialised too.
        foreach (T t in data)
        {
            (t as ITemplate<K>).Init();
        }
    }

    protected virtual void OnRowFinished(T template)
    {
    }

    protected virtual void OnFinished()
    {
    }

    public T GetTemplate(K entry)
    {
        T result = default(T);
        // A miss is logged only when the key's text is non-empty; a key that prints as empty
        // returns the default silently.
        if (!InstanceDic.dataMap.TryGetValue(entry, out result) && !string.IsNullOrEmpty(entry.ToString()))
        {
            UnityEngine.Debug.LogWarning(string.Format("Can't find data with {0} at {1} template，<color=#FF00000>请相关策划注意！！！</color>", entry, typeof(T)));
        }
        return result;
    }

    public T[] GetAll()
    {
        return data;
    }

    public bool HasTemplate(K entry)
    {
        // This reads dataMap directly, so it returns false for every key until Init has indexed
        // the rows.
        return dataMap.ContainsKey(entry);
    }

    public void Visit(Action<T> func)
    {
        if (dataMap != null && func != null)
        {
            // Only indexed rows are visited, one per distinct key.
            foreach (T t in dataMap.Values)
            {
                func(t);
            }
        }
    }

    public T[] QueryAll(Func<T, bool> func)
    {
        List<T> list = new List<T>();
        if (dataMap != null && func != null)
        {
            foreach (T t in dataMap.Values)
            {
                if (func(t))
                {
                    list.Add(t);
                }
            }
        }
        // The result is never null; with no match or a null predicate it is an empty array.
        return list.ToArray();
    }

    public T Query(Func<T, bool> func)
    {
        if (dataMap != null && func != null)
        {
            foreach (T t in InstanceDic.dataMap.Values)
            {
                if (func(t))
                {
                    return t;
                }
            }
        }
        // Returns default(T), which is null for reference types, when nothing matches.
        return default(T);
    }
}
