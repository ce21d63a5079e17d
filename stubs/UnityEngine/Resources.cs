// Stand-in for Unity's Resources: views (prefabs) from JSON files, sprites from PNG images, XML text assets and WAV audio clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static void ClearCache() { s_Cache.Clear(); s_Found.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>
        /// Types other than GameObject, Sprite, TextAsset, AudioClip and Object match no branch
        /// below, so loading them returns null in this stub, unlike Unity, which loads any asset
        /// type it finds at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        internal static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string b = Path.Combine(Engine.resourcesPath, path.Replace('\\', '/').TrimStart('/')), k = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject))
            {
                var go = (GameObject)Cached("view:" + k, () => { string f = Find(b, ".json"); return f != null ? ViewLoader.Load(f, path, k) : null; });
                if (go != null || !any) return go;
            }
            if (any || type == typeof(Sprite))
            {
                string f = Find(b, ".png");
                // Only the width and height are read from the PNG header, so the texture holds no
                // pixels, unlike Unity, which loads the image itself.
                if (f != null) return Cached("sprite:" + k, () => { Texture2D tex = LoadTexture(f); return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)); });
                if (!any) return null;
            }
            if (any || type == typeof(TextAsset))
            {
                string f = Find(b, ".xml");
                // Only .xml files become TextAssets in this stub; Unity also loads .txt, .json,
                // .bytes and other text extensions this way.
                if (f != null) return Cached("text:" + k, () => new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
                if (!any) return null;
            }
            if (any || type == typeof(AudioClip))
            {
                string f = Find(b, ".wav");
                // The clip is an empty object carrying just the file's name; no WAV data is read,
                // unlike Unity, which loads the audio samples.
                if (f != null) return Cached("audio:" + k, () => new AudioClip { name = Path.GetFileNameWithoutExtension(f) });
            }
            return null;
        }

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
        static string Find(string b, string ext)
        {
            if (File.Exists(b + ext)) return b + ext;
            string key = b + ext, f;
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
                            : n.Equals(parts[i] + ext, StringComparison.OrdinalIgnoreCase)) { found = c; break; }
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
            return new Texture2D(w, h, TextureFormat.RGBA32, false) { name = Path.GetFileNameWithoutExtension(file) };
        }
        static int Be(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }
    }

    // Reads the view (prefab) files: JSON objects with name, active, pos, size, components (type and members set by name;
    // "@A/B[:Type]" names an object of the view, a button's calls are "@A/B:Type.Method") and children.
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
            if (parent != null) { rt.m_Parent = parent; parent.m_Children.Add(rt); }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string tn = c.GetProperty("type").GetString();
                    Type t = FindType(tn);
                    if (t == null) { Debug.LogError("View " + path + ": unknown component type " + tn); continue; }
                    var comp = (Component)Activator.CreateInstance(t, true);
                    go.Attach(comp);
                    pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
                }
            foreach (Component c in go.m_Components.ToArray())
                foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type r in new[] { rc.m_Type0, rc.m_Type1 })
                        if (r != null && go.GetComponent(r) == null) go.Attach((Component)Activator.CreateInstance(r, true));
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Build(c, rt, pending, path);
            return go;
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
                    if (x != null && x.Name == name && typeof(Component).IsAssignableFrom(x) && (best == null || best.Namespace != null && x.Namespace == null)) best = x;
                }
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
                if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(mt))
                {
                    var ev = (UnityEngine.Events.UnityEventBase)(fi != null ? fi.GetValue(target) : pi.GetValue(target));
                    foreach (JsonElement c in val.EnumerateArray())
                    {
                        string s = c.GetString(); int dot = s.LastIndexOf('.');
                        Object tgt = dot > 0 ? Ref(s.Substring(0, dot), null, ctx) : null;
                        if (tgt != null) ev.AddPersistentCall(tgt, s.Substring(dot + 1));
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
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.Parse(t, v.GetString(), true);
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) return new Vector2(F(v, 0, 0), F(v, 1, 0));
            if (t == typeof(Vector3)) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
            if (t == typeof(Color)) return new Color(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
            string s = v.GetString();
            if (s.StartsWith("@")) return Ref(s, t, ctx);
            Object r = Resources.Load(s, t);
            if (r == null) Debug.LogError("View " + ctx.path + ": no resource " + s + " as " + t.Name);
            return r;
        }
    }
}
