// Stand-in for Unity's Application, Screen, Input, PlayerPrefs, JsonUtility and the 2D point query of Physics2D.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Fixed to Android here, whereas Unity reports the platform the game actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string persistentDataPath
        {
            get { string p = Path.GetFullPath(Engine.dataPath); Directory.CreateDirectory(p); return p; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 720 by 1280 in this stub; Unity returns the current
        /// screen's size in pixels.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static Store s_Store;
        static string s_File;

        static Store Data
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (f != s_File)
                {
                    s_File = f; s_Store = null;
                    if (File.Exists(f))
                        try { s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(f), Opts); }
                        catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                    if (s_Store == null) s_Store = new Store();
                }
                return s_Store;
            }
        }

        public static void Save() { Store d = Data; File.WriteAllText(s_File, JsonSerializer.Serialize(d, Opts)); }
        static void Remove(Store d, string key) { d.ints.Remove(key); d.strings.Remove(key); }

        /// <summary>
        /// Each setter and DeleteKey write the whole store to disk at once, whereas Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Store d = Data; Remove(d, key); d.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Store d = Data; Remove(d, key); d.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void DeleteKey(string key) { Remove(Data, key); Save(); }
    }

    /// <summary>Plain [Serializable] classes whose public fields are numbers or lists of numbers.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms))
            {
                w.WriteStartObject();
                foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(obj));
                }
                w.WriteEndObject();
            }
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            var list = v as IList;
            if (list == null) { w.WriteNumberValue(System.Convert.ToDouble(v)); return; }
            w.WriteStartArray();
            foreach (object e in list) Write(w, e);
            w.WriteEndArray();
        }

        public static T FromJson<T>(string json)
        {
            object o = Activator.CreateInstance(typeof(T));
            using (JsonDocument d = JsonDocument.Parse(json))
                foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    JsonElement v;
                    if (d.RootElement.TryGetProperty(f.Name, out v)) f.SetValue(o, Read(v, f.FieldType));
                }
            return (T)o;
        }

        static object Read(JsonElement v, Type t)
        {
            if (!Cloner.IsList(t)) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            var l = (IList)Activator.CreateInstance(t);
            foreach (JsonElement x in v.EnumerateArray()) l.Add(Read(x, t.GetGenericArguments()[0]));
            return l;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Only CircleCollider2D overrides this, so any other collider never overlaps a point in
        /// this stub, unlike Unity, which tests each collider's own shape.
        /// </summary>
        internal virtual bool Overlaps(Vector2 p) { return false; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Overlaps(Vector2 p)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (new Vector2(c.x, c.y) - p).sqrMagnitude <= r * r;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Object o in Engine.FindLive(typeof(Collider2D), false))
            {
                var c = (Collider2D)o;
                if (c.enabled && c.Overlaps(point)) return c;
            }
            return null;
        }
    }
}
