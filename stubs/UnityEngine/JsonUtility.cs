// Stand-in for the Unity engine: JsonUtility (Unity's serializer rules over System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules are kept for fields, depth and null defaults, but FromJson also builds
    /// UnityEngine.Object types, where Unity refuses to create MonoBehaviour or ScriptableObject
    /// instances this way.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;   // Unity's serializer stops nesting classes at depth 10

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object obj = New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json ?? "");
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                ReadFields(doc.RootElement, objectToOverwrite, 0);
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                WriteObject(w, obj, 0);
            }
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>Public and [SerializeField] instance fields, base class first; [NonSerialized], readonly and unsupported types are left out.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineObjectBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Supported(f.FieldType));
        }

        static bool IsEngineObjectBase(Type t) => typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly;

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Supported(Type t)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                return (t.IsArray ? t.GetArrayRank() == 1 : true) && ElementType(e) == null && Supported(e);
            }
            // UnityEngine.Object reference fields are neither written nor read here, whereas
            // Unity's ToJson writes them as instance IDs.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || IsSerializableClass(t);
        }

        // UnityEngine.Object references are not written or read here; system types such as DateTime are not serializable for Unity.
        static bool IsSerializableClass(Type t) =>
            !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

        /// <summary>A new instance, through its parameterless constructor where it has one (Instantiate uses it too).</summary>
        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t, true);

        static void ReadFields(JsonElement e, object obj, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object current = f.GetValue(obj);
                if (e.TryGetProperty(f.Name, out JsonElement v))
                {
                    f.SetValue(obj, Read(v, f.FieldType, current, depth));
                }
                else if (current == null && IsSerializableClass(f.FieldType) && depth < MaxDepth)
                {
                    f.SetValue(obj, Fill(New(f.FieldType), depth + 1));
                }
            }
        }

        // Nested serializable classes are never left null, as in Unity.
        static object Fill(object obj, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) == null && IsSerializableClass(f.FieldType) && depth < MaxDepth)
                {
                    f.SetValue(obj, Fill(New(f.FieldType), depth + 1));
                }
            }
            return obj;
        }

        static object Read(JsonElement v, Type t, object current, int depth)
        {
            Type elem = ElementType(t);
            if (elem != null)
            {
                if (v.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                var items = v.EnumerateArray().Select(x => Read(x, elem, null, depth)).ToList();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        a.SetValue(items[i], i);
                    }
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                items.ForEach(x => list.Add(x));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object obj = current ?? New(t);
                if (depth < MaxDepth)
                {
                    if (v.ValueKind == JsonValueKind.Object)
                    {
                        ReadFields(v, obj, depth + 1);
                    }
                    Fill(obj, depth + 1);
                }
                return obj;
            }
            switch (v.ValueKind)
            {
                case JsonValueKind.String:
                    return t == typeof(string) ? v.GetString() : current ?? Default(t);
                case JsonValueKind.Number:
                    if (t == typeof(string) || t == typeof(bool))
                    {
                        return current ?? Default(t);
                    }
                    if (t.IsEnum)
                    {
                        return Enum.ToObject(t, v.GetInt64());
                    }
                    return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t) : Convert.ChangeType(v.TryGetInt64(out long l) ? l : (long)v.GetDouble(), t);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? v.GetBoolean() : current ?? Default(t);
                case JsonValueKind.Null:
                    return t == typeof(string) ? null : current ?? Default(t);
                default:
                    return current ?? Default(t);
            }
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsSerializableClass(f.FieldType) && depth >= MaxDepth)
                {
                    continue;
                }
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        // Unity writes chars as numbers, null strings as "", null arrays/lists as [] and null nested classes as default instances.
        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            Type elem = ElementType(t);
            if (elem != null)
            {
                w.WriteStartArray();
                foreach (object x in (IEnumerable)value ?? Array.Empty<object>())
                {
                    WriteValue(w, x, elem, depth);
                }
                w.WriteEndArray();
            }
            else if (IsSerializableClass(t))
            {
                WriteObject(w, value ?? Fill(New(t), depth + 1), depth + 1);
            }
            else if (t == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (t == typeof(float))
            {
                w.WriteNumberValue((float)value);
            }
            else if (t == typeof(double))
            {
                w.WriteNumberValue((double)value);
            }
            else if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
            }
            else
            {
                w.WriteNumberValue(Convert.ToInt64(value));
            }
        }
    }
}
