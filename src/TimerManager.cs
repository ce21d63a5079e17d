/*
 * Keeps named one-shot delayed callbacks in a static dictionary. The Update of a hidden persistent
 * object, made on the first AddDelayTimer, counts them down. Each tick works on a snapshot, so
 * callbacks can add or remove timers while it runs. A due timer is removed before its callback
 * fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名字管理的延时回调，由一个常驻物体的Update驱动
/// </summary>
public static class TimerManager
{
    private class Timer
    {
        public float delay;
        public Action<object[]> callback;
    }

    private class Runner : MonoBehaviour
    {
        void Update()
        {
            Tick(Time.deltaTime);
        }
    }

    private static Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
    private static Runner runner;

    /// <summary>
    /// seconds秒后调用一次callback；同名的计时器被替换；设置它的组件已销毁时不再调用
    /// </summary>
    public static void AddDelayTimer(string name, float seconds, Action<object[]> callback)
    {
        if (runner == null)
        {
            // A destroyed runner also compares equal to null, so stale timers are dropped when a
            // new runner is made.
            timers.Clear();
            GameObject go = new GameObject("TimerManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        // The same name replaces the existing entry and restarts its delay.
        timers[name] = new Timer { delay = seconds, callback = callback };
    }

    public static void Destroy(string name)
    {
        timers.Remove(name);
    }

    public static void ClearTimerWithPrefix(string prefix)
    {
        foreach (string name in new List<string>(timers.Keys))
        {
            if (name.StartsWith(prefix, StringComparison.Ordinal))
            {
                timers.Remove(name);
            }
        }
    }

    public static bool IsHaveTimer(string name)
    {
        return runner != null && timers.ContainsKey(name);
    }

    private static void Tick(float deltaTime)
    {
        foreach (KeyValuePair<string, Timer> item in new List<KeyValuePair<string, Timer>>(timers))
        {
            Timer timer;
            // Skips entries that an earlier callback in this tick removed or replaced, so a new
            // timer is not counted down with the old one's snapshot.
            if (!timers.TryGetValue(item.Key, out timer) || timer != item.Value)
            {
                continue;
            }
            // Example: a delay of 1.0 with 0.016 s frames is still 0.008 after 62 frames and fires
            // on the 63rd.
            timer.delay -= deltaTime;
            if (timer.delay > 0)
            {
                continue;
            }
            timers.Remove(item.Key);
            UnityEngine.Object owner = timer.callback.Target as UnityEngine.Object;
            // A callback whose target is a destroyed Unity object compares equal to null while its
            // reference does not, so it is dropped; callbacks without a Unity object target still
            // run.
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                continue;
            }
            timer.callback(new object[0]);
        }
    }
}
