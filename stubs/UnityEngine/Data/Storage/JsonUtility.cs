// Stand-in for the engine's JsonUtility (UnityEngine), on Newtonsoft.Json: only serialized fields
// (public or [SerializeField], of serializable types; no properties or dictionaries) are written and
// read, by exact name; object references are {"instanceID":N}; nested serializable classes are never
// null after reading; nesting stops at depth 10.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// ToJson walks serialized fields recursively through Write. FromJson and FromJsonOverwrite
    /// parse the text to a JObject and walk the same fields through Read. Read leaves a field at
    /// its current value whenever the JSON does not fit its type.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray || IsList(t)) return "{}";
            return Write(obj, t, 0).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        static IEnumerable<System.Reflection.FieldInfo> FieldsOf(Type t) =>
            SerializationRules.AllFields(t).Where(SerializationRules.IsSerializedField).GroupBy(f => f.DeclaringType).Reverse().SelectMany(g => g)
                .GroupBy(f => f.Name).Select(g => g.First());

        static JToken Write(object v, Type t, int depth)
        {
            if (t == typeof(string)) return (string)v ?? "";
            if (t.IsEnum) return Convert.ToInt64(v ?? 0);
            if (t.IsPrimitive) return JToken.FromObject(v);
            if (depth > 0 && typeof(Object).IsAssignableFrom(t)) return new JObject { ["instanceID"] = v is Object o ? o.GetInstanceID() : 0 };
            if (t.IsArray || IsList(t)) return depth > MaxDepth ? null : new JArray(((IEnumerable)v ?? new object[0]).Cast<object>().Select(i => Write(i, ElementType(t), depth) ?? new JObject()));
            if (depth > MaxDepth) return null;
            var json = new JObject();
            v ??= SerializationRules.Create(t);
            foreach (var f in FieldsOf(t))
            {
                var x = Write(f.GetValue(v), f.FieldType, depth + 1);
                if (x != null) json[f.Name] = x;
            }
            return json;
        }

        public static T FromJson<T>(string json)
        {
            var type = typeof(T);
            if (string.IsNullOrEmpty(json)) return default;
            if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Read(Parse(json), type, type.IsValueType ? Activator.CreateInstance(type) : SerializationRules.Create(type), 0, out _);
            if (!type.IsValueType) SerializationRules.FillDefaults(obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            Read(Parse(json), objectToOverwrite.GetType(), objectToOverwrite, 0, out _);
            if (!(objectToOverwrite is Object)) SerializationRules.FillDefaults(objectToOverwrite);
        }

        static JObject Parse(string json)
        {
            try { return JToken.ReadFrom(new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None }) as JObject ?? throw new ArgumentException("JSON must represent an object type."); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        /// <summary>The value tok gives a field of type t that holds current; ok false when the JSON does not fit (field left as it is).</summary>
        static object Read(JToken tok, Type t, object current, int depth, out bool ok)
        {
            ok = true;
            bool scalar = !(tok is JContainer);
            if (t == typeof(string))
            {
                ok = scalar;
                return tok.Type == JTokenType.Null ? "" : tok.Type == JTokenType.Boolean ? ((bool)tok ? "true" : "false") : (string)tok;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                ok = scalar && tok.Type != JTokenType.Null;
                if (!ok) return null;
                try
                {
                    if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(((JValue)tok).Value, CultureInfo.InvariantCulture));
                    if (t == typeof(bool) && tok.Type == JTokenType.Integer) return (long)tok != 0;
                    var raw = ((JValue)tok).Value;
                    return Convert.ChangeType(raw is double d && t != typeof(float) && t != typeof(double) ? Math.Truncate(d) : raw, t, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return current; }
            }
            if (depth > 0 && typeof(Object).IsAssignableFrom(t))
            {
                ok = tok is JObject;
                int id = ok && tok["instanceID"] != null ? (int)tok["instanceID"] : 0;
                var found = id == 0 ? null : Loop.AllGameObjects.SelectMany(g => g.GetComponents<Component>().Cast<Object>().Prepend(g)).FirstOrDefault(o => o.GetInstanceID() == id);
                return t.IsInstanceOfType(found) ? found : null;
            }
            if (t.IsArray || IsList(t))
            {
                ok = tok is JArray || tok.Type == JTokenType.Null;
                var et = ElementType(t);
                var items = new List<object>();
                if (tok is JArray arr && depth <= MaxDepth)
                    foreach (var el in arr)
                    {
                        object fresh = et == typeof(string) ? "" : et.IsValueType ? Activator.CreateInstance(et) : typeof(Object).IsAssignableFrom(et) ? null : SerializationRules.Create(et);
                        var v = Read(el, et, fresh, depth, out bool eok);
                        items.Add(eok ? v : fresh);
                    }
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            current ??= t.IsValueType ? Activator.CreateInstance(t) : SerializationRules.Create(t);
            if (tok.Type == JTokenType.Null) return current;
            if (!(tok is JObject json)) { ok = false; return null; }
            if (depth > MaxDepth) return current;
            foreach (var f in FieldsOf(t))
            {
                var prop = json.Property(f.Name, StringComparison.Ordinal);
                if (prop == null) continue;
                var value = Read(prop.Value, f.FieldType, f.GetValue(current), depth + 1, out bool fok);
                if (fok) f.SetValue(current, value);
            }
            return current;
        }
    }
}
