// Stand-in for Unity's JsonUtility and ISerializationCallbackReceiver: real JSON through
// System.Text.Json, with the serialized fields Unity would write. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Writes the public instance fields and the non-public ones marked [SerializeField], base
    /// classes included: ints, floats, bools, strings, enums as numbers, lists and arrays,
    /// [Serializable] classes as nested objects, and engine objects as {"instanceID": N}.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// An empty string gives null; text that is not JSON throws.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default;
            using JsonDocument document = JsonDocument.Parse(json);
            return (T)ReadObject(document.RootElement, typeof(T));
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are taken even when marked [NonSerialized], so they are
                    // written and read back here; Unity's JsonUtility leaves [NonSerialized]
                    // fields out.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
                }
            }
        }

        private static Type ElementType(Type listType) => listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            writer.WriteStartObject();
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), field.FieldType);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Types not handled below, such as double, long or char, fall through to WriteObject and
        /// come out as an object of their serialized fields (a double gives {}), so their value is
        /// lost; Unity's JsonUtility writes them as plain JSON values.
        /// </summary>
        private static void WriteValue(Utf8JsonWriter writer, object value, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object obj && obj ? obj.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (type.IsEnum || type == typeof(int))
                writer.WriteNumberValue(Convert.ToInt32(value));
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(string))
                writer.WriteStringValue((string)value ?? "");
            else if (typeof(IList).IsAssignableFrom(type))
            {
                writer.WriteStartArray();
                foreach (object item in (IList)value ?? Array.Empty<object>())
                    WriteValue(writer, item, ElementType(type));
                writer.WriteEndArray();
            }
            else
                WriteObject(writer, value ?? Activator.CreateInstance(type));
        }

        private static object ReadObject(JsonElement element, Type type)
        {
            // A top-level T derived from Object, such as a MonoBehaviour or ScriptableObject, is
            // built here with Activator and, for a component, with no GameObject; Unity's FromJson
            // rejects such types with an exception and leaves them to FromJsonOverwrite.
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (element.TryGetProperty(field.Name, out JsonElement value))
                    field.SetValue(obj, ReadValue(value, field.FieldType));
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }

        private static object ReadValue(JsonElement element, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object live = Object.FindByInstanceID(element.GetProperty("instanceID").GetInt32());
                return type.IsInstanceOfType(live) ? live : null;
            }
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt32());
            if (type == typeof(int))
                return element.GetInt32();
            if (type == typeof(float))
                return element.GetSingle();
            if (type == typeof(bool))
                return element.GetBoolean();
            if (type == typeof(string))
                return element.GetString();
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ElementType(type)));
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(ReadValue(item, ElementType(type)));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(ElementType(type), list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return ReadObject(element, type);
        }
    }
}
