// Stand-in for the Unity engine: what Instantiate copies. A whole hierarchy with its components and
// their serialized fields (public or [SerializeField] on the game's classes; every field but
// delegates and [NonSerialized] on the engine's own), deep-copying [Serializable] classes, lists and
// arrays; references into the copied hierarchy point at the copies, others are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate here keeps shared references between [Serializable] class instances shared in
    /// the copy and leaves a null one null, with no nesting depth limit. Unity's serializer copies
    /// such values inline instead, so shared references become separate instances, nulls are filled
    /// with new instances, and nesting stops at depth 10.
    /// </summary>
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Copy(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)JsonUtility.New(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                parent.Adopt(root.transform);
            }
            else
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localEulerAngles = source.transform.eulerAngles;
            }
            Engine.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            if (source.transform is RectTransform) go.AddComponent<RectTransform>();
            go.active = source.active;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children) go.transform.Adopt(CopyTree(child.gameObject, map, pairs).transform);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute)) || HasDelegate(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && SerializableType(f.FieldType);
        }

        static bool HasDelegate(Type t) => typeof(Delegate).IsAssignableFrom(t)
            || (t.IsArray && HasDelegate(t.GetElementType())) || (t.IsGenericType && t.GetGenericArguments().Any(HasDelegate));

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine || Custom(t);
        }

        static bool Custom(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && t.Assembly != typeof(object).Assembly;

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in (IList)v) nl.Add(CopyValue(item, map));
                return nl;
            }
            if (t.Assembly != engine && !Custom(t)) return v;
            object copy = JsonUtility.New(t);
            if (!t.IsValueType) map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
