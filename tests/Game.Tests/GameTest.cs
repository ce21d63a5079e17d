using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new install: the game's statics as at process start, a new data folder, the
/// engine reset, then the start as the host runs it (Launch, loading, MainPanel).
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> initial = Snapshot();

    protected readonly string dataDir;

    protected GameTest()
    {
        // As on Android, the data folder sits in the package's folder, whose name holds "app".
        dataDir = Path.Combine(Path.GetTempPath(), "gametest", Guid.NewGuid().ToString("N"), "com.example.app", "files");
        Directory.CreateDirectory(dataDir);
        Restart();
    }

    /// <summary>Closes the game and starts it again on the same data, as a player reopening it.</summary>
    protected void Restart()
    {
        Engine.Reset();
        foreach (var pair in initial)
        {
            Restore(pair.Key, pair.Value);
        }
        Engine.dataPath = dataDir;
        Host.Boot();
        Wait(5);
        Assert.NotNull(MainPanel.instance);
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    protected static void Wait(float seconds)
    {
        Host.Run(seconds, false);
    }

    /// <summary>Runs a typed command of the start command and checks it was carried out.</summary>
    protected static string Do(string command)
    {
        string result = Host.Execute(command);
        Assert.DoesNotMatch("^(refused|no |error|usage|unknown)", result);
        Wait(0.4f);
        return result;
    }

    protected static void PastGuide()
    {
        while (UIManager.HasPanel<GuidePanel>())
        {
            Do("click GuidePanel/NextBtn");
        }
    }

    /// <summary>Closes what the first start opens over the main screen: guide, sign-in, welcome.</summary>
    protected static void PastFirstStart()
    {
        PastGuide();
        if (UIManager.HasPanel<SignInPanel>())
        {
            Do("click SignInPanel/CloseBtn");
        }
        if (GameObject.Find("WelComePanel") != null)
        {
            Do("click CloseWelComePanel");
        }
    }

    protected static void StartRound()
    {
        Do("click StartBtn");
        Wait(2);
    }

    protected static int Coins
    {
        get { return Player.instance.GetCoinInt(); }
    }

    protected static T Panel<T>() where T : PanelLogic
    {
        return UIManager.GetPanelScript<T>();
    }

    protected static string Text(string path)
    {
        return Host.Execute("show " + path);
    }

    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        var list = new List<KeyValuePair<FieldInfo, object>>();
        string[] names = { "Game", "TJ", "DOTween", "UnityPlayer" };
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Concat(names.Select(Assembly.Load)).Distinct())
        {
            if (!names.Contains(a.GetName().Name))
            {
                continue;
            }
            foreach (Type t in a.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsLiteral)
                    {
                        list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                    }
                }
            }
        }
        return list;
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if ((value is IList || value is IDictionary) && value.GetType().IsGenericType)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    static void Restore(FieldInfo f, object value)
    {
        object fresh = Copy(value);
        if (!f.IsInitOnly)
        {
            f.SetValue(null, fresh);
        }
        else if (f.GetValue(null) is IList list && !(list is Array))
        {
            list.Clear();
            foreach (object o in (IList)fresh)
            {
                list.Add(o);
            }
        }
        else if (f.GetValue(null) is IDictionary dict)
        {
            dict.Clear();
            foreach (DictionaryEntry e in (IDictionary)fresh)
            {
                dict.Add(e.Key, e.Value);
            }
        }
    }
}
