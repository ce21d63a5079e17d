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
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string persistentDataPath
        {
            get { string p = Path.GetFullPath(Engine.dataPath); Directory.CreateDirectory(p); return p; }
        }
        public static int targetFrameRate { get; set; } = 30;
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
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
        static void Remove(Store d, string key) { d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }

        public static void SetInt(string key, int value) { Store d = Data; Remove(d, key); d.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Store d = Data; Remove(d, key); d.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Store d = Data; Remove(d, key); d.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { Store d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(Data, key); Save(); }
        public static void DeleteAll() { Store d = Data; d.ints.Clear(); d.floats.Clear(); d.strings.Clear(); Save(); }
    }

    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static List<FieldInfo> Serialized(Type t)
        {
            var chain = new List<Type>();
            for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour) && x != typeof(ScriptableObject); x = x.BaseType) chain.Insert(0, x);
            var l = new List<FieldInfo>();
            foreach (Type x in chain)
                foreach (FieldInfo f in x.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Cloner.Serializable(f.FieldType)) l.Add(f);
            return l;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, obj.GetType(), 0);
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object o, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (FieldInfo f in (t.Assembly == typeof(Object).Assembly && t.IsValueType ? new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public)) : Serialized(t)))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, o == null ? null : f.GetValue(o), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(System.Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t.IsPrimitive) { if (t == typeof(ulong)) w.WriteNumberValue((ulong)v); else w.WriteNumberValue(System.Convert.ToInt64(v)); return; }
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", Object.Alive((Object)v) ? ((Object)v).GetInstanceID() : 0); w.WriteEndObject(); return; }
            if (t.IsArray || Cloner.IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (object e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null && depth <= 10 && !t.IsAbstract) v = New(t);
            WriteObject(w, v, t, depth);
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object o = New(type);
            using (JsonDocument d = JsonDocument.Parse(json)) o = Fill(d.RootElement, o, type);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (JsonDocument d = JsonDocument.Parse(json)) Fill(d.RootElement, objectToOverwrite, objectToOverwrite.GetType());
        }

        static object Fill(JsonElement e, object o, Type t)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            var fields = t.Assembly == typeof(Object).Assembly && t.IsValueType ? new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public)) : Serialized(t);
            foreach (FieldInfo f in fields)
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            }
            return o;
        }

        static object Read(JsonElement v, Type t, object old)
        {
            if (typeof(Object).IsAssignableFrom(t)) return old;
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? old : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? v.GetBoolean() : v.GetDouble() != 0;
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(char)) return (char)v.GetInt32();
            if (t.IsPrimitive) return System.Convert.ChangeType(t == typeof(float) || t == typeof(double) ? v.GetDouble() : (object)v.GetDecimal(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray || Cloner.IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array) foreach (JsonElement x in v.EnumerateArray()) items.Add(Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                if (t.IsArray) { Array a = Array.CreateInstance(et, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (object x in items) l.Add(x);
                return l;
            }
            if (v.ValueKind != JsonValueKind.Object) return old;
            return Fill(v, old ?? New(t), t);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal virtual bool Overlaps(Vector2 p) { return false; }
        public bool OverlapPoint(Vector2 point) { return Overlaps(point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Overlaps(Vector2 p)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
            return Math.Abs(l.x - offset.x) <= size.x / 2 && Math.Abs(l.y - offset.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Overlaps(Vector2 p)
        {
            Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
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
