// Stand-in for Unity's Object.Instantiate: clones a hierarchy with its components' serialized fields, remapping internal references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Transform srcT = src.transform;
            Transform t = CloneTree(srcT, map, pairs);
            Func<Object, Object> remap = o => { Object r; return o != null && map.TryGetValue(o, out r) ? r : o; };
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, remap);

            GameObject root = t.gameObject;
            root.name = src.name + "(Clone)";
            root.m_IsAsset = false;
            Engine.sceneRoots.Add(root);
            t.position = srcT.position; t.rotation = srcT.rotation; t.m_LocalScale = srcT.lossyScale;
            Engine.SyncTree(t);
            return remap(original);
        }

        static Transform CloneTree(Transform srcT, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject src = srcT.gameObject;
            var go = new GameObject(src.name, true, srcT is RectTransform ? new[] { typeof(RectTransform) } : null);
            go.m_ActiveSelf = src.m_ActiveSelf;
            Transform t = go.transform;
            t.CopyFrom(srcT);
            map[src] = go; map[srcT] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in srcT.m_Children)
            {
                if (ch.m_Destroyed) continue;
                Transform n = CloneTree(ch, map, pairs);
                n.m_Parent = t; t.m_Children.Add(n);
            }
            return t;
        }

        static void CopyComponent(Component src, Component dst, Func<Object, Object> remap)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyFields(t, src, dst, remap, 0);
        }

        static void CopyFields(Type t, object src, object dst, Func<Object, Object> remap, int depth)
        {
            bool engine = t.Assembly == EngineAssembly;
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Compiler-generated fields of game scripts are skipped even when marked with
                // [field: SerializeField], which Unity serializes as the auto-property's backing
                // field.
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(CompilerGeneratedAttribute)) && !engine) continue;
                if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                object v = engine ? EngineCopy(f.GetValue(src), remap, depth) : UserCopy(f.GetValue(src), f.FieldType, remap, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        // Fields of stand-in types: everything is copied, references remapped, nested stand-in objects copied.
        static object EngineCopy(object v, Func<Object, Object> remap, int depth)
        {
            if (v == null) return null;
            if (v is Object) return remap((Object)v);
            if (v is Delegate) return Skip;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == EngineAssembly && t.IsValueType) return v;
            if (depth > 8) return v;
            if (t.IsValueType) return CopyStruct(v, t, remap, depth, true);
            if (t.IsArray)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = EngineCopy(a.GetValue(i), remap, depth + 1); n.SetValue(e == Skip ? null : e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = EngineCopy(e, remap, depth + 1); if (c != Skip) l.Add(c); }
                return l;
            }
            if (t.Assembly == EngineAssembly)
            {
                object n = New(t);
                for (Type x = t; x != null && x != typeof(object); x = x.BaseType) CopyFields(x, v, n, remap, depth + 1);
                return n;
            }
            return v;
        }

        static object CopyStruct(object v, Type t, Func<Object, Object> remap, int depth, bool engine)
        {
            object n = v;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                object c = engine ? EngineCopy(f.GetValue(v), remap, depth + 1) : UserCopy(f.GetValue(v), f.FieldType, remap, depth + 1);
                if (c != Skip) f.SetValue(n, c);
            }
            return n;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // Whether Unity would serialize a field of this type on a script.
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == EngineAssembly) return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsList(t)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && Serializable(e); }
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Fields of game scripts: Unity's serialization rules.
        static object UserCopy(object v, Type ft, Func<Object, Object> remap, int depth)
        {
            if (!Serializable(ft)) return Skip;
            // A null string, array, list or [Serializable] class field stays null in the clone,
            // unlike Unity's serializer, which has no null for these and gives an empty string, an
            // empty array or list, or a fresh instance.
            if (v == null) return null;
            if (v is Object) return remap((Object)v);
            // The copy follows the value's runtime type, so a field declared as a base class but
            // holding a subclass keeps the subclass and its fields, unlike Unity, which serializes
            // plain classes by the field's declared type.
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.Assembly == EngineAssembly) return EngineCopy(v, remap, depth);
            if (depth > 10) return Skip;
            if (t.IsArray)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = UserCopy(a.GetValue(i), t.GetElementType(), remap, depth + 1); n.SetValue(e == Skip ? null : e, i); }
                return n;
            }
            if (IsList(t))
            {
                Type et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = UserCopy(e, et, remap, depth + 1); l.Add(c == Skip ? null : c); }
                return l;
            }
            if (t.IsValueType) return CopyStruct(v, t, remap, depth, false);
            object o = New(t);
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType) CopyFields(x, v, o, remap, depth + 1);
            return o;
        }
    }
}
