// Stand-in for Unity's JsonUtility (UnityEngine): fills serialized fields from a JSON object with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            // Any type is built here, UnityEngine.Object subclasses included; Unity's FromJson
            // instead throws an ArgumentException for MonoBehaviour and ScriptableObject types,
            // which can only be filled through FromJsonOverwrite.
            object target = Activator.CreateInstance(type, true);
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(doc.RootElement, target);
            return target;
        }

        // Keys absent from the JSON leave their fields as they are.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(doc.RootElement, objectToOverwrite);
        }

        // Public fields and [SerializeField] ones, base classes included; not static, readonly or [NonSerialized].
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static void Fill(JsonElement obj, object target)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement el;
                if (!obj.TryGetProperty(f.Name, out el) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object v;
                if (TryRead(el, f.FieldType, f.GetValue(target), out v)) f.SetValue(target, v);
            }
        }

        static bool TryRead(JsonElement el, Type t, object current, out object result)
        {
            result = null;
            if (el.ValueKind == JsonValueKind.Null) return !t.IsValueType;
            if (t == typeof(string))
            {
                result = el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
                return true;
            }
            if (t == typeof(bool))
            {
                if (el.ValueKind != JsonValueKind.True && el.ValueKind != JsonValueKind.False) return false;
                result = el.GetBoolean();
                return true;
            }
            if (t.IsEnum)
            {
                if (el.ValueKind == JsonValueKind.String) Enum.TryParse(t, el.GetString(), true, out result);
                else if (el.ValueKind == JsonValueKind.Number) result = Enum.ToObject(t, el.GetInt64());
                return result != null;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (el.ValueKind != JsonValueKind.Number) return false;
                long l;
                result = el.TryGetInt64(out l) ? Convert.ChangeType(l, t) : Convert.ChangeType(el.GetDouble(), t);
                return true;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (el.ValueKind != JsonValueKind.Array) return false;
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement item in el.EnumerateArray())
                {
                    object v;
                    list.Add(TryRead(item, et, null, out v) ? v : (et.IsValueType ? Activator.CreateInstance(et) : null));
                }
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, list.Count);
                    list.CopyTo(a, 0);
                    result = a;
                }
                else result = list;
                return true;
            }
            // Structs (Color, Vector2/3, own structs) and [Serializable] classes: filled field by field.
            if (el.ValueKind != JsonValueKind.Object || typeof(Object).IsAssignableFrom(t)) return false;
            // Any struct passes this check even without [Serializable]; Unity fills only structs
            // that carry the attribute, so there such a field keeps its old value.
            if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            object target = current ?? Activator.CreateInstance(t, true);
            Fill(el, target);
            result = target;
            return true;
        }
    }
}
