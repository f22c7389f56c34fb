// Stand-in for Unity's Instantiate (engine not available here): deep copy of a GameObject tree and its serialized component fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> serialCache = new Dictionary<Type, bool>();

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        // Engine built-ins (stand-ins for Unity's native components: Animator, Collider2D, ...) keep all their state.
        internal static bool IsBuiltIn(Type t) { return t.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t); }

        // Serialized fields, Unity's rules: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            bool all = IsBuiltIn(type);
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all) { l.Add(f); continue; }
                    // Auto-property backing fields are skipped here even when marked [field:
                    // SerializeField], whereas Unity serializes them like any other marked field.
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType, 0)) continue;
                    l.Add(f);
                }
            return fieldCache[type] = l.ToArray();
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        private static bool IsSystem(Type t) { return t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"); }

        internal static bool Serializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (depth > 0 && (t.IsArray || ElementType(t) != null)) return false;
            var e = ElementType(t);
            if (e != null) return Serializable(e, depth + 1);
            if (serialCache.TryGetValue(t, out var ok)) return ok;
            ok = !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !IsSystem(t)
                && (t.Assembly == typeof(Object).Assembly || t.IsSerializable);
            return serialCache[t] = ok;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            Engine.buildingAsset++;
            try
            {
                root = CopyTree(srcGo, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            }
            finally { Engine.buildingAsset--; }
            root.name = srcGo.name + "(Clone)";
            var st = srcGo.transform; var rt = root.transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
                if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            else { rt.localPosition = st.position; rt.localRotation = st.rotation; }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            Engine.GoLive(root);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            var st = src.transform; var t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.comps.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in st.children.ToArray())
            {
                if (ch.destroyed) continue;
                var cc = CopyTree(ch.gameObject, map, pairs);
                cc.transform.SetParent(t, false);
            }
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).SetEnabledQuiet(sb.enabled);
            CopyObjectFields(src, dst, src.GetType(), map, 0);
        }

        private static void CopyObjectFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            bool builtIn = typeof(Component).IsAssignableFrom(type) && IsBuiltIn(type);
            foreach (var f in Fields(type))
            {
                var v = CopyValue(f.GetValue(src), map, depth, builtIn);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth, bool shallowOk)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            // Past this nesting the value is not copied: a field keeps whatever the new copy
            // already holds, and an array or list slot becomes null. Unity's serializer instead
            // allows nesting to a depth of 10.
            if (depth > 7) return Skip;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), map, depth + 1, shallowOk); r.SetValue(x == Skip ? null : x, i); }
                return r;
            }
            if (ElementType(t) != null)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var x = CopyValue(e, map, depth + 1, shallowOk); r.Add(x == Skip ? null : x); }
                return r;
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return v;
            if (Serializable(t, 0))
            {
                object n = t.IsValueType ? Activator.CreateInstance(t) : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
                CopyObjectFields(v, n, t, map, depth + 1);
                return n;
            }
            return shallowOk ? v : Skip;
        }
    }
}
