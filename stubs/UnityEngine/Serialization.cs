// Plain stand-in for the Unity engine, which does not run here: the serializer's rules for fields
// (which ones are serialized, empty defaults, copies for Instantiate) and JsonUtility on top of
// System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The fields the serializer keeps: public or [SerializeField] ones of a serializable type;
        /// for the engine's own components every field below Component.
        /// </summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Object) && type != typeof(Component) && type != typeof(Behaviour)
                && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    if (!field.IsInitOnly && (engine || (!field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        && IsSerializable(field.FieldType))))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Arrays of arrays and lists of lists pass this check too, whereas Unity's serializer
            // does not serialize such nested containers.
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (IsList(type)) return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsSerializable && type.Assembly != typeof(object).Assembly;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsContainer(Type type)
        {
            return type.IsArray || IsList(type) || (type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type));
        }

        private static object New(Type type)
        {
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            object value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            FillEmpty(value);
            return value;
        }

        /// <summary>Null lists, arrays and serializable classes start empty, as the serializer leaves them.</summary>
        internal static void FillEmpty(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (field.GetValue(target) == null && IsContainer(field.FieldType) && field.DeclaringType.Assembly != typeof(Object).Assembly)
                {
                    field.SetValue(target, New(field.FieldType));
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                case ValueType _:
                    return value;
                case UnityEngine.Events.UnityEvent unityEvent:
                    return unityEvent.Copy();
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when IsList(list.GetType()):
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    if (!value.GetType().IsSerializable || value.GetType().Assembly == typeof(object).Assembly) return value;
                    object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                    CopyFields(value, copy, map);
                    return copy;
            }
        }

        internal static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text:
                    return JsonValue.Create(text);
                case bool flag:
                    return JsonValue.Create(flag);
                case Enum _:
                    return JsonValue.Create(Convert.ToInt64(value));
                case IList list:
                    var array = new JsonArray();
                    foreach (object item in list) array.Add(ToNode(item));
                    return array;
                default:
                    if (value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
                    var node = new JsonObject();
                    foreach (FieldInfo field in Fields(value.GetType()).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)))
                    {
                        node[field.Name] = ToNode(field.GetValue(value));
                    }
                    return node;
            }
        }

        internal static object FromNode(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray || IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => FromNode(n, element, null)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object target = existing ?? New(type);
            Overwrite(node.AsObject(), target);
            return target;
        }

        internal static void Overwrite(JsonObject node, object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)))
            {
                if (node.TryGetPropertyValue(field.Name, out JsonNode value))
                {
                    field.SetValue(target, FromNode(value, field.FieldType, field.FieldType.IsValueType ? null : field.GetValue(target)));
                }
            }
        }
    }

    /// <summary>
    /// Public and [SerializeField] fields to and from JSON; fields that point at assets or scene
    /// objects are left out of the text and kept as they are on overwrite.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return Serialization.ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serialization.Overwrite(JsonNode.Parse(json).AsObject(), objectToOverwrite);
            (objectToOverwrite as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }
    }
}
