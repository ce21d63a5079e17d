// Stand-in for Unity's Resources: views (prefabs) from JSON files, sprites/textures from images, text assets and audio clips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] Views = { ".json" };
        static readonly string[] Images = { ".png", ".jpg", ".jpeg" };
        static readonly string[] Texts = { ".txt", ".xml", ".json", ".bytes", ".csv" };
        static readonly string[] Audio = { ".wav", ".ogg", ".mp3" };

        internal static void ClearCache() { s_Cache.Clear(); s_Found.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string b = Path.Combine(Engine.resourcesPath, path.Replace('\\', '/').TrimStart('/')), k = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Cached("view:" + k, () => { string f = Find(b, Views); return f != null ? ViewLoader.Load(f, path, k) : null; });
                if (go != null) return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
                if (!any) return null;
            }
            if (any || type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D))
            {
                string f = Find(b, Images);
                if (f != null)
                {
                    var tex = (Texture2D)Cached("tex:" + k, () => LoadTexture(f));
                    if (type == typeof(Texture) || type == typeof(Texture2D)) return tex;
                    return Cached("sprite:" + k, () =>
                    {
                        Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
                        s.name = tex.name;
                        return s;
                    });
                }
                if (!any) return null;
            }
            if (any || type == typeof(TextAsset))
            {
                string f = Find(b, any ? new[] { ".txt", ".xml", ".bytes", ".csv" } : Texts);
                if (f != null) return Cached("text:" + k, () => new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
                if (!any) return null;
            }
            Type clip = any ? typeof(Object).Assembly.GetType("UnityEngine.AudioClip") : type;
            if (clip != null && clip.Name == "AudioClip")
            {
                string f = Find(b, Audio);
                if (f != null) return Cached("audio:" + k, () => { var c = (Object)Activator.CreateInstance(clip); c.name = Path.GetFileNameWithoutExtension(f); return c; });
            }
            return null;
        }

        public static void UnloadUnusedAssets() { }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (s_Cache.TryGetValue(key, out o)) return o;
            o = make();
            if (o != null) s_Cache[key] = o;
            return o;
        }
        internal static void Put(string key, Object o) { s_Cache[key] = o; }

        static readonly Dictionary<string, string> s_Found = new Dictionary<string, string>();

        // Like Unity, paths are not case-sensitive.
        static string Find(string b, string[] exts)
        {
            foreach (string e in exts) if (File.Exists(b + e)) return b + e;
            string key = b + "|" + string.Join("|", exts), f;
            if (s_Found.TryGetValue(key, out f)) return f;
            string dir = Engine.resourcesPath;
            string[] parts = b.Substring(Math.Min(b.Length, dir.Length)).Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length && dir != null; i++)
            {
                string found = null;
                if (Directory.Exists(dir))
                    foreach (string c in i < parts.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
                    {
                        string n = Path.GetFileName(c);
                        if (i < parts.Length - 1 ? n.Equals(parts[i], StringComparison.OrdinalIgnoreCase)
                            : Array.Exists(exts, e => n.Equals(parts[i] + e, StringComparison.OrdinalIgnoreCase))) { found = c; break; }
                    }
                dir = found;
            }
            s_Found[key] = dir;
            return dir;
        }

        static Texture2D LoadTexture(string file)
        {
            int w = 0, h = 0;
            byte[] d = File.ReadAllBytes(file);
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P') { w = Be(d, 16); h = Be(d, 20); }
            else if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int m = d[i + 1];
                    if (m == 0xFF) { i++; continue; }
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8]; break; }
                    i += 2 + ((d[i + 2] << 8) | d[i + 3]);
                }
            }
            return new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
        }
        static int Be(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }
    }

    // Reads the view (prefab) files: see the contract's view format.
    internal static class ViewLoader
    {
        static readonly JsonDocumentOptions Opts = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Ctx { public GameObject root; public string path; }

        internal static GameObject Load(string file, string path, string key)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(File.ReadAllText(file), Opts); }
            catch (Exception e) { Debug.LogError("View " + path + ": " + e.Message); return null; }
            var pending = new List<KeyValuePair<object, JsonElement>>();
            GameObject root = Build(doc.RootElement, null, pending, path);
            Resources.Put("view:" + key, root);
            var ctx = new Ctx { root = root, path = path };
            foreach (var p in pending)
                foreach (JsonProperty prop in p.Value.EnumerateObject())
                    if (prop.Name != "type") SetMember(p.Key, prop.Name, prop.Value, ctx);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<object, JsonElement>> pending, string path)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true, new[] { typeof(RectTransform) });
            var rt = (RectTransform)go.transform;
            if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("pos", out v)) rt.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("size", out v)) rt.sizeDelta = (Vector2)Convert(v, typeof(Vector2), null);
            if (e.TryGetProperty("scale", out v)) rt.m_LocalScale = v.ValueKind == JsonValueKind.Number ? Vector3.one * v.GetSingle() : Scale3(v);
            if (e.TryGetProperty("rot", out v)) rt.m_LocalRotation = v.ValueKind == JsonValueKind.Number ? Quaternion.Euler(0, 0, v.GetSingle()) : (Quaternion)Convert(v, typeof(Quaternion), null);
            if (parent != null) { rt.m_Parent = parent; parent.m_Children.Add(rt); }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string tn = c.GetProperty("type").GetString();
                    Type t = FindType(tn);
                    if (t == null) { Debug.LogError("View " + path + ": unknown component type " + tn); continue; }
                    Component comp = typeof(Transform).IsAssignableFrom(t) ? rt : (Component)Activator.CreateInstance(t, true);
                    if (comp != rt) go.Attach(comp);
                    pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
                }
            foreach (Component c in go.m_Components.ToArray())
                foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (r != null && go.GetComponent(r) == null) go.Attach((Component)Activator.CreateInstance(r, true));
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Build(c, rt, pending, path);
            return go;
        }

        static Vector3 Scale3(JsonElement v)
        {
            Vector3 s = (Vector3)Convert(v, typeof(Vector3), null);
            if (v.GetArrayLength() == 2) s.z = 1;
            return s;
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            try { Assembly.Load("Game"); } catch (Exception) { }
            Type best = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                {
                    if (x == null || !typeof(Component).IsAssignableFrom(x)) continue;
                    if (x.FullName == name) { best = x; break; }
                    if (x.Name == name && (best == null || best.Namespace != null && x.Namespace == null)) best = x;
                }
                if (best != null && best.FullName == name) break;
            }
            if (best != null) s_Types[name] = best;
            return best;
        }

        static void SetMember(object target, string key, JsonElement val, Ctx ctx)
        {
            Type mt = null; FieldInfo fi = null; PropertyInfo pi = null;
            for (Type t = target.GetType(); t != null && mt == null; t = t.BaseType)
            {
                fi = t.GetField(key, All | BindingFlags.DeclaredOnly);
                if (fi != null) { mt = fi.FieldType; break; }
                pi = t.GetProperty(key, All | BindingFlags.DeclaredOnly);
                if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0) mt = pi.PropertyType; else pi = null;
            }
            if (mt == null) { Debug.LogError("View " + ctx.path + ": " + target.GetType().Name + " has no member " + key); return; }
            try
            {
                MethodInfo add = mt.GetMethod("AddPersistentCall", new[] { typeof(Object), typeof(string) });
                if (add != null && val.ValueKind == JsonValueKind.Array)
                {
                    object ev = fi != null ? fi.GetValue(target) : pi.CanRead ? pi.GetValue(target) : null;
                    if (ev == null) { ev = Activator.CreateInstance(mt, true); if (fi != null) fi.SetValue(target, ev); else pi.SetValue(target, ev); }
                    foreach (JsonElement c in val.EnumerateArray())
                    {
                        string s = c.GetString(); int dot = s.LastIndexOf('.');
                        Object tgt = dot > 0 ? Ref(s.Substring(0, dot), null, ctx) : null;
                        if (tgt != null) add.Invoke(ev, new object[] { tgt, s.Substring(dot + 1) });
                        else Debug.LogError("View " + ctx.path + ": bad call " + s);
                    }
                    return;
                }
                object v = Convert(val, mt, ctx);
                if (fi != null) fi.SetValue(target, v); else pi.SetValue(target, v);
            }
            catch (Exception e) { Debug.LogError("View " + ctx.path + ": " + key + ": " + Messages.Unwrap(e).Message); }
        }

        // "@A/B" or "@A/B:Type": an object of this view; want = the member's type (null: the named component or the object).
        static Object Ref(string s, Type want, Ctx ctx)
        {
            string p = s.Substring(1), tn = null;
            int colon = p.IndexOf(':');
            if (colon >= 0) { tn = p.Substring(colon + 1); p = p.Substring(0, colon); }
            Transform t = p.Trim('/').Length == 0 ? ctx.root.transform : ctx.root.transform.Find(p.Trim('/'));
            if (t == null) { Debug.LogError("View " + ctx.path + ": no object " + s); return null; }
            Object r = tn != null ? t.gameObject.GetComponent(tn)
                : want == null || want == typeof(GameObject) || want == typeof(Object) ? (Object)t.gameObject : t.gameObject.GetComponent(want);
            if (r != null && want == typeof(GameObject) && r is Component) r = ((Component)r).gameObject;
            if (r == null) Debug.LogError("View " + ctx.path + ": " + s + " has no " + (tn ?? want.Name));
            return r;
        }

        static float F(JsonElement a, int i, float d) { return i < a.GetArrayLength() ? a[i].GetSingle() : d; }

        static object Convert(JsonElement v, Type t, Ctx ctx)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.Array && t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {
                if (t == typeof(Vector2)) return new Vector2(F(v, 0, 0), F(v, 1, 0));
                if (t == typeof(Vector3)) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
                if (t == typeof(Vector4)) return new Vector4(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
                if (t == typeof(Color)) return new Color(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
                if (t == typeof(Color32)) return new Color32((byte)F(v, 0, 0), (byte)F(v, 1, 0), (byte)F(v, 2, 0), (byte)F(v, 3, 255));
                if (t == typeof(Quaternion)) return v.GetArrayLength() == 4 ? new Quaternion(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1)) : Quaternion.Euler(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
                if (t == typeof(Rect)) return new Rect(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
            }
            if (t == typeof(Color) && v.ValueKind == JsonValueKind.String)
            {
                string h = v.GetString().TrimStart('#');
                Func<int, float> c = i => i + 2 <= h.Length ? System.Convert.ToInt32(h.Substring(i, 2), 16) / 255f : 1f;
                return new Color(c(0), c(2), c(4), c(6));
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                string s = v.GetString();
                if (s.StartsWith("@")) return Ref(s, t, ctx);
                Object r = Resources.Load(s, t);
                if (r == null) Debug.LogError("View " + (ctx == null ? "" : ctx.path) + ": no resource " + s + " as " + t.Name);
                return r;
            }
            if (t.IsArray && v.ValueKind == JsonValueKind.Array)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                for (int i = 0; i < a.Length; i++) a.SetValue(Convert(v[i], et, ctx), i);
                return a;
            }
            if (Cloner.IsList(t) && v.ValueKind == JsonValueKind.Array)
            {
                Type et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) l.Add(Convert(e, et, ctx));
                return l;
            }
            if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
            {
                object o = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, ctx);
                return o;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t);
        }
    }
}
