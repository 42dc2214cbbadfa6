// Stand-in for the Unity engine (UnityEngine), written for this project: Object.Instantiate as a deep copy of serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsUserType(Type t) => t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        // Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a serialisable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] r)) return r;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && IsUserType(t) && !t.IsGenericTypeDefinition;
        }
        static bool Element(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);

        internal static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
            ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);

        internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)New(original.GetType());
                // Objects that are neither GameObjects nor components are copied field by field
                // here. Every non-readonly field is copied, serialised or not, and by reference,
                // so nested lists and objects are shared with the original. Unity's Instantiate
                // copies only serialised fields and gives the clone its own copies of nested
                // serialisable data.
                foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root;
            bool asset = EngineLoop.loadingAsset;
            EngineLoop.loadingAsset = false;
            EngineLoop.Suspend();
            try
            {
                var pairs = new List<(Component, Component)>();
                root = CopyTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map, 0);
                if (parent != null) root.transform.SetParent(parent, false);
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
            }
            finally { EngineLoop.loadingAsset = asset; EngineLoop.Resume(); }
            return original is GameObject ? root : map[original];
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            g.selfActive = src.selfActive;
            Transform st = src.transform, t = g.transform;
            map[src] = g; map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Component c in src.components.Skip(1).ToArray())
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = n;
                pairs.Add((c, n));
                g.Attach(n);
            }
            foreach (Transform ch in st.children.ToArray()) CopyTree(ch.go, t, map, pairs);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Clone(f.GetValue(from), map, depth));
        }

        static object Clone(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Clone(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in l) r.Add(Clone(e, map, depth + 1));
                return r;
            }
            if (!Serializable(t)) return t.IsValueType ? v : null;
            object copy = t.IsValueType ? v : New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
