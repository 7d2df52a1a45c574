// Stand-in for UnityEngine.JsonUtility: JSON of an object's serialized fields, by Unity's rules.
// Serialized: instance fields that are public or [SerializeField], not [NonSerialized], readonly or const, of the
// object's class and its bases (base fields first), whose type is a primitive, string, enum (written as its number),
// a [Serializable] non-generic non-abstract class or struct (nested, never null: created when missing), or a T[] /
// List<T> of those. Properties, dictionaries, delegates and polymorphism are not serialized; UnityEngine.Object
// references are left out (Resources fills them from {"$asset": path}).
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
    public static class JsonUtility
    {
        /// <summary>Reads a UnityEngine.Object-typed field value (Resources: asset references).</summary>
        internal delegate Object ObjectReader(JsonElement value, Type type);

        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (var w = new Utf8JsonWriter(stream, options)) WriteObject(w, obj, 0);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = CreateInstance(type);
            Overwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            Overwrite(json, objectToOverwrite);
        }

        private static void Overwrite(string json, object target)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc) ReadFields(doc.RootElement, target, null, 0);
        }

        // ---- shared with Resources ----

        internal static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type, true);
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            Engine.FillSerialized(obj);
            return obj;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (_fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType, true)));
            }
            return _fields[type] = list.ToArray();
        }

        internal static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive) return type != typeof(IntPtr) && type != typeof(UIntPtr);
            if (type == typeof(string) || type.IsEnum || typeof(Object).IsAssignableFrom(type)) return true;
            Type element = ElementType(type);
            if (element != null) return allowCollection && IsSerializable(element, false);
            return !type.IsGenericType && !type.IsAbstract && !type.IsInterface && type.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                // Unity records a field that references a UnityEngine.Object by that object's
                // instance ID, but here the field is left out of the JSON, and so are arrays and
                // lists of such references (the next check).
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type element = ElementType(f.FieldType);
                if (element != null && typeof(Object).IsAssignableFrom(element)) continue;
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        private static bool IsLeaf(Type type) { return type.IsPrimitive || type.IsEnum || type == typeof(string); }

        private static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(float)) { w.WriteNumberValue((float)value); return; }
            if (type == typeof(double)) { w.WriteNumberValue((double)value); return; }
            if (type == typeof(ulong)) { w.WriteNumberValue((ulong)value); return; }
            if (type.IsPrimitive || type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            Type element = ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, item, element, depth);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, value ?? CreateInstance(type), depth);
        }

        // ---- reading ----

        internal static void ReadFields(JsonElement json, object target, ObjectReader objects, int depth)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement value;
                if (!json.TryGetProperty(f.Name, out value)) continue;
                Type element = ElementType(f.FieldType);
                bool reference = typeof(Object).IsAssignableFrom(element ?? f.FieldType);
                if (reference && objects == null) continue;
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target), objects, depth + 1));
            }
        }

        private static object ReadValue(JsonElement json, Type type, object existing, ObjectReader objects, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type)) return objects(json, type);
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : "";
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type == typeof(float) || type == typeof(double)) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(ulong)) return json.GetUInt64();
            if (type.IsPrimitive) return Convert.ChangeType(json.GetInt64(), type);
            Type element = ElementType(type);
            if (element != null)
            {
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (json.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in json.EnumerateArray()) items.Add(ReadValue(item, element, null, objects, depth));
                if (!type.IsArray) return items;
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            object target = existing ?? CreateInstance(type);
            ReadFields(json, target, objects, depth);
            return target;
        }
    }
}
