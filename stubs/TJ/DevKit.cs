// Stands in for the TJ SDK's TJ.DevKit namespace: callback event types, the callback table of a request, and the toast.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 关闭, 没有广告, 不发奖励, 结束 }

    public class Callbacks
    {
        readonly Dictionary<EventType, Delegate> map = new Dictionary<EventType, Delegate>();

        public void Add(EventType type, Action callback)
        {
            Put(type, callback);
        }

        public void Add<T>(EventType type, Action<T> callback)
        {
            Put(type, callback);
        }

        void Put(EventType type, Delegate d)
        {
            Delegate old;
            map[type] = map.TryGetValue(type, out old) ? Delegate.Combine(old, d) : d;
        }

        internal void Raise(EventType type)
        {
            Delegate d;
            if (map.TryGetValue(type, out d)) ((Action)d)();
        }

        internal void Raise<T>(EventType type, T arg)
        {
            Delegate d;
            if (map.TryGetValue(type, out d)) ((Action<T>)d)(arg);
        }
    }

    public static class TJApp
    {
        public static void ShowToast(string text)
        {
            Debug.Log("[toast] " + text);
        }
    }
}
