// Stand-in for Unity's player loop: the frame step (Start, Update, coroutines, LateUpdate, deferred Destroy), Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        public static event Action afterUpdate;
        public static string resourcesPath = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA") ?? Path.GetFullPath("PlayerData");
        public static Vector3 mousePosition;
        public static List<GameObject> sceneRoots = new List<GameObject>();
        public static Action<string> output = Console.WriteLine;

        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_Pending = new List<Object>();
        static readonly HashSet<Object> s_Destroying = new HashSet<Object>();
        static bool s_EndPhase;

        public static void LogException(Exception e)
        {
            Print("Exception: " + e);
        }
        internal static void Print(string s) { if (output != null) output(s); }

        public static void Step(float dt)
        {
            Time.Advance(dt);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Behaviour[] snap = s_Behaviours.ToArray();
            foreach (Behaviour b in snap)
                if (b.m_Running && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; Messages.Run(b, b.m_Messages.start, true); }
            foreach (Behaviour b in snap)
                if (b.m_Running && b.m_Started && !b.m_Destroyed) Messages.Run(b, b.m_Messages.update, false);
            RunCoroutines(false);
            foreach (Behaviour b in snap)
                if (b.m_Running && b.m_Started && !b.m_Destroyed) Messages.Run(b, b.m_Messages.lateUpdate, false);
            if (afterUpdate != null)
                try { afterUpdate(); } catch (Exception e) { LogException(e); }
            RunCoroutines(true);
            RunDestroys();
        }

        public static void Reset()
        {
            for (int i = 0; i < 10 && sceneRoots.Count > 0; i++)
                foreach (GameObject g in sceneRoots.ToArray()) DestroyNow(g);
            sceneRoots.Clear();
            s_Behaviours.Clear(); s_Coroutines.Clear(); s_Pending.Clear(); s_Destroying.Clear();
            Time.Reset();
            Resources.ClearCache();
            mousePosition = Vector3.zero;
        }

        // ---- life cycle ----
        internal static void SyncTree(Transform t)
        {
            GameObject g = t.m_GameObject;
            foreach (Component c in g.m_Components.ToArray()) Sync(c);
            foreach (Transform ch in t.m_Children.ToArray()) if (!ch.m_Destroyed) SyncTree(ch);
        }

        internal static void Sync(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.m_Destroyed || s_Destroying.Contains(b)) return;
            GameObject g = b.m_GameObject;
            if (!g.activeInHierarchy)
            {
                if (b.m_Running) { b.m_Running = false; Messages.Call(b, "OnDisable"); }
                if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (!b.m_Listed && b is MonoBehaviour)
                {
                    b.m_Listed = true; b.m_Messages = Messages.Of(b.GetType());
                    if (b.m_Messages.start != null || b.m_Messages.update != null || b.m_Messages.lateUpdate != null) s_Behaviours.Add(b);
                }
                Messages.Call(b, "Awake");
                if (b.m_Destroyed) return;
            }
            bool want = b.m_Enabled && g.activeInHierarchy;
            if (want && !b.m_Running) { b.m_Running = true; Messages.Call(b, "OnEnable"); }
            else if (!want && b.m_Running) { b.m_Running = false; Messages.Call(b, "OnDisable"); }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o) { s_Pending.Add(o); }

        static void RunDestroys()
        {
            while (s_Pending.Count > 0)
            {
                Object o = s_Pending[0];
                s_Pending.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o) || s_Destroying.Contains(o)) return;
            var g = o as GameObject;
            if (g != null)
            {
                s_Destroying.Add(g);
                Transform t = g.transform;
                TearDown(t);
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else sceneRoots.Remove(g);
                s_Destroying.Remove(g);
                return;
            }
            var c = o as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                s_Destroying.Add(c);
                Kill(c);
                c.m_GameObject.m_Components.Remove(c);
                s_Destroying.Remove(c);
                return;
            }
            o.m_Destroyed = true;
        }

        static void TearDown(Transform t)
        {
            GameObject g = t.m_GameObject;
            foreach (Component c in g.m_Components.ToArray()) Kill(c);
            foreach (Transform ch in t.m_Children.ToArray()) TearDown(ch);
            g.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            var b = c as Behaviour;
            if (b != null)
            {
                s_Destroying.Add(b);
                if (b.m_Running) { b.m_Running = false; Messages.Call(b, "OnDisable"); }
                if (b.m_Awoken) Messages.Call(b, "OnDestroy");
                var mb = b as MonoBehaviour;
                if (mb != null) StopCoroutines(mb);
                s_Destroying.Remove(b);
            }
            c.m_Destroyed = true;
        }

        internal static List<Object> FindLive(Type type, bool firstOnly)
        {
            var result = new List<Object>();
            foreach (GameObject root in sceneRoots.ToArray()) if (FindIn(root.transform, type, result, firstOnly)) break;
            return result;
        }
        static bool FindIn(Transform t, Type type, List<Object> into, bool firstOnly)
        {
            GameObject g = t.m_GameObject;
            if (g.m_Destroyed || !g.m_ActiveSelf) return false;
            if (type.IsInstanceOfType(g)) { into.Add(g); if (firstOnly) return true; }
            foreach (Component c in g.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return true; }
            foreach (Transform ch in t.m_Children.ToArray()) if (FindIn(ch, type, into, firstOnly)) return true;
            return false;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.Alive(owner) ? owner.name : "null") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception e) { co.done = true; LogException(e); return; }
            if (co.done) return;
            if (!moved) { co.done = true; return; }
            object y = co.routine.Current;
            // Any other yielded value, including a nested IEnumerator or a CustomYieldInstruction,
            // only waits one frame here (kind 0), unlike Unity, which runs a yielded IEnumerator
            // until it ends.
            co.kind = 0; co.afterFrame = Time.frameCount;
            if (y is WaitForSeconds) { co.kind = 1; co.until = Time.time + ((WaitForSeconds)y).m_Seconds; }
            else if (y is WaitForEndOfFrame) { co.kind = 2; if (!s_EndPhase) co.afterFrame--; }
            else if (y is Coroutine) { co.kind = 3; co.waitFor = (Coroutine)y; }
            // Waits that end together resume in the order they were registered.
            s_Coroutines.Remove(co); s_Coroutines.Add(co);
        }

        static void RunCoroutines(bool endPhase)
        {
            s_EndPhase = endPhase;
            try
            {
                foreach (Coroutine co in s_Coroutines.ToArray())
                {
                    if (co.done) continue;
                    if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                    bool ready;
                    switch (co.kind)
                    {
                        case 1: ready = !endPhase && Time.frameCount > co.afterFrame && Time.time >= co.until; break;
                        case 2: ready = endPhase && Time.frameCount > co.afterFrame; break;
                        case 3: ready = !endPhase && co.waitFor.done; break;
                        default: ready = !endPhase && Time.frameCount > co.afterFrame; break;
                    }
                    if (ready) Advance(co);
                }
                s_Coroutines.RemoveAll(c => c.done);
            }
            finally { s_EndPhase = false; }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines) if (c.owner == (object)owner) c.done = true;
        }

    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Coroutine waitFor;
        internal int kind, afterFrame;
        internal float until;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            // deltaTime is never capped here, unlike Unity, which limits it to
            // Time.maximumDeltaTime, so one long step moves scaled time and every WaitForSeconds
            // by the full amount.
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            unscaledTime += dt; time += deltaTime;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Debug
    {
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object message) { Engine.Print(Str(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + Str(message)); }
        public static void LogError(object message) { Engine.Print("Error: " + Str(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}
