using System;
using System.Collections.Generic;
using UnityEngine;
using MiteTo.Dralatra.Templates;

/// <summary>
/// Acts as a static registry of loaded tables. Init creates the loader GameObject when none exists,
/// queues ten table names and starts loading, and the loader fills TemplateDataDic with one
/// TemplateData per runtime type. When every table has loaded, OnCompleted destroys the loader's
/// GameObject and runs the caller's callback. Afterwards GetTemplateData&lt;T&gt; returns the
/// registered table, or null if there is none.
/// </summary>
public class TemplateManager
{
    private static TemplateLoader loader;

    private static Dictionary<Type, object> templateDataDic = new Dictionary<Type, object>();

    public static Dictionary<Type, object> TemplateDataDic
    {
        get
        {
            return templateDataDic;
        }
    }

    private static Action completeCallback = null;
    private static Action fn = null;
    public static void Init(Action callback)
    {
        // Each call overwrites the stored callback, so only the latest caller is notified.
        completeCallback = callback;
        if (loader == null)
        {
            GameObject go = new GameObject("TemplateLoader");
            loader = go.AddComponent<TemplateLoader>();
        }

        //复合加载顺序（把所有有有关联配置表的关联表，放置在最后加载）
        loader.AddData("StuffInfo");
        loader.AddData("ClothInfo");
        loader.AddData("LevelInfo");
        loader.AddData("GiftInfo");
        loader.AddData("SignInfo");
        loader.AddData("Guide");
        loader.AddData("GameScoreInfo");
        loader.AddData("ClothDeleteInfo1");
        loader.AddData("SuitInfo");
        loader.AddData("ShopInfo");
        
        loader.StartLoadResourceScriptObjects(OnCompleted);
    }

    // 表格资源加载完成后执行
    private static void OnCompleted()
    {
        if (loader != null)
        {
            // Unity's null check on the destroyed loader then reports null, so a later Init
            // creates a fresh loader.
            UnityEngine.Object.Destroy(loader.gameObject);
        }
        if (null != completeCallback)
        {
            completeCallback();
        }
    }

    public static T GetTemplateData<T>() where T : TemplateData
    {
        if (templateDataDic.ContainsKey(typeof(T)))
        {
            // Keys are the exact runtime types of the loaded objects, so asking for a base class
            // returns null.
            return (T)templateDataDic[typeof(T)];
        }
        else
        {
            return null;
        }
    }
}
