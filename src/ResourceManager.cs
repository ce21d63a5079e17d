using System;
using UnityEngine;

public class ResourceManager
{
    /// <summary>
    /// "Tables/&lt;name&gt;": builds the &lt;name&gt;Data table from the text asset and calls back with
    /// it as args[0].
    /// </summary>
    public static void LoadRes(string path, Action<object[]> callback)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        TextAsset text = Resources.Load<TextAsset>(path);
        TemplateData table = (TemplateData)ScriptableObject.CreateInstance(GetTableType(name + "Data"));
        table.Build(text);
        table.name = name;
        callback(new object[] { table });
    }

    private static Type GetTableType(string typeName)
    {
        foreach (Type type in typeof(ResourceManager).Assembly.GetTypes())
        {
            if (type.Name == typeName && typeof(TemplateData).IsAssignableFrom(type))
            {
                return type;
            }
        }
        return null;
    }
}
