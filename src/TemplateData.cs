using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every table asset. TemplateDict fills in the members.
/// </summary>
public class TemplateData : ScriptableObject
{
    public virtual void Init()
    {
    }

    public virtual void Build(TextAsset text)
    {
    }

    public virtual void BuildString(string text)
    {
    }

    public virtual void BuildIni(string text)
    {
    }

    public virtual IEnumerable<object> GetData()
    {
        yield break;
    }

    public virtual bool isEmpty()
    {
        return true;
    }

    public virtual void InitTemplates()
    {
    }
}

/// <summary>
/// A table row: GetKey gives the key it is found by.
/// </summary>
public interface ITemplate<K>
{
    K GetKey();
    void Init();
}

/// <summary>
/// The rows of a table file, as XmlSerializer reads them.
/// </summary>
public class MyList<T> : List<T>
{
}
