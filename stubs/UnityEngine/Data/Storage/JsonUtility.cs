// Stand-in for the engine's JsonUtility (UnityEngine): ToJson / FromJson / FromJsonOverwrite with
// the engine's serializer rules, built on Newtonsoft.Json's token model. Only fields that are public
// or [SerializeField] (not [NonSerialized], static or readonly) of serializable types are written
// and read (see SerializationRules); properties and dictionaries are not. Names match exactly.
// UnityEngine.Object references are written as {"instanceID":N}. Nested serializable class fields
// are never null after reading. Nesting stops at depth 10, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        // ---------------- writing

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var type = obj.GetType();
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || type.IsArray || IsList(type)) return "{}";
            JToken tok = WriteObject(obj, type, 0, true);
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw))
            {
                w.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                w.Indentation = 4;
                w.FloatFormatHandling = FloatFormatHandling.Symbol;
                tok.WriteTo(w);
            }
            return sw.ToString();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        /// <summary>Serialized fields of a type, base-class fields first, as the engine orders them.</summary>
        static List<FieldInfo> FieldsOf(Type type)
        {
            var levels = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) levels.Insert(0, t);
            var list = new List<FieldInfo>();
            bool engineValue = type.IsValueType && type.Assembly == typeof(Object).Assembly;
            foreach (var t in levels)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineValue ? !f.IsStatic && SerializationRules.IsSerializableType(f.FieldType) : SerializationRules.IsSerializedField(f))
                        if (!list.Any(x => x.Name == f.Name)) list.Add(f);
                }
            return list;
        }

        static JToken WriteObject(object obj, Type type, int depth, bool top)
        {
            var o = new JObject();
            if (obj == null) obj = SerializationRules.Create(type);
            if (obj is Rect r)
            {
                o["serializedVersion"] = "2";
                o["x"] = r.x; o["y"] = r.y; o["width"] = r.width; o["height"] = r.height;
                return o;
            }
            if (obj is LayerMask m)
            {
                o["serializedVersion"] = "2";
                o["m_Bits"] = (uint)m.value;
                return o;
            }
            if (depth > MaxDepth) return o;
            foreach (var f in FieldsOf(type))
            {
                var v = WriteValue(f.GetValue(obj), f.FieldType, depth + 1);
                if (v != null) o[f.Name] = v;
            }
            return o;
        }

        static JToken WriteValue(object v, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v ?? 0, CultureInfo.InvariantCulture));
            if (t == typeof(bool)) return new JValue((bool)v);
            if (t == typeof(float)) return new JValue((float)v);
            if (t == typeof(double)) return new JValue((double)v);
            if (t == typeof(char)) return new JValue((int)(char)v);
            if (t == typeof(ulong)) return new JValue((ulong)v);
            if (t.IsPrimitive) return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (typeof(Object).IsAssignableFrom(t))
            {
                var uo = v as Object;
                return new JObject { ["instanceID"] = ReferenceEquals(uo, null) ? 0 : uo.GetInstanceID() };
            }
            if (t.IsArray || IsList(t))
            {
                if (depth > MaxDepth) return null;
                var a = new JArray();
                var et = ElementType(t);
                if (v is IEnumerable e)
                    foreach (var item in e) a.Add(WriteValue(item, et, depth) ?? new JObject());
                return a;
            }
            if (depth > MaxDepth) return null;
            return WriteObject(v, t, depth, false);
        }

        // ---------------- reading

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (type.IsAbstract || type.IsInterface)
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var root = Parse(json);
            object obj = type.IsValueType ? Activator.CreateInstance(type) : SerializationRules.Create(type);
            obj = ReadInto(root, obj, type, 0);
            if (!type.IsValueType) SerializationRules.FillDefaults(obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            var type = objectToOverwrite.GetType();
            if (type.IsValueType) throw new ArgumentException("Cannot deserialize JSON to a value type: pass a class instance.");
            var root = Parse(json);
            ReadInto(root, objectToOverwrite, type, 0);
            if (!(objectToOverwrite is Object)) SerializationRules.FillDefaults(objectToOverwrite);
        }

        static JObject Parse(string json)
        {
            JToken tok;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    tok = JToken.ReadFrom(reader);
                    while (reader.Read()) { if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("Additional text after the end of the JSON value."); }
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (!(tok is JObject o)) throw new ArgumentException("JSON must represent an object type.");
            return o;
        }

        /// <summary>Reads the JSON object's members into obj's serialized fields; returns obj (boxed copy for structs).</summary>
        static object ReadInto(JObject json, object obj, Type type, int depth)
        {
            if (obj is Rect rect)
            {
                return new Rect(Num(json, "x", rect.x), Num(json, "y", rect.y), Num(json, "width", rect.width), Num(json, "height", rect.height));
            }
            if (obj is LayerMask)
            {
                LayerMask lm = 0;
                var bits = json["m_Bits"];
                lm.value = bits != null ? (int)(uint)ConvertPrimitive(bits, typeof(uint), 0u) : 0;
                return lm;
            }
            if (depth > MaxDepth) return obj;
            foreach (var f in FieldsOf(type))
            {
                // Exact, case-sensitive name match, as in the engine.
                var prop = json.Properties().FirstOrDefault(p => p.Name == f.Name);
                if (prop == null) continue;
                var current = f.GetValue(obj);
                var value = ReadValue(prop.Value, f.FieldType, current, depth + 1, out bool ok);
                if (ok) f.SetValue(obj, value);
            }
            return obj;
        }

        static float Num(JObject o, string name, float dflt)
        {
            var t = o[name];
            return t == null ? dflt : (float)ConvertPrimitive(t, typeof(float), dflt);
        }

        static object ConvertPrimitive(JToken tok, Type t, object dflt)
        {
            try
            {
                if (tok.Type == JTokenType.Null || tok.Type == JTokenType.Object || tok.Type == JTokenType.Array) return dflt;
                if (t == typeof(bool))
                {
                    if (tok.Type == JTokenType.Boolean) return (bool)tok;
                    if (tok.Type == JTokenType.Integer) return (long)tok != 0;
                    if (tok.Type == JTokenType.String) return bool.TryParse((string)tok, out var b) ? b : dflt;
                    return dflt;
                }
                object raw = tok.Type == JTokenType.String ? (object)(string)tok : ((JValue)tok).Value;
                if (t.IsEnum)
                {
                    if (raw is string s) return Enum.IsDefined(t, s) ? Enum.Parse(t, s) : Enum.ToObject(t, long.Parse(s, CultureInfo.InvariantCulture));
                    return Enum.ToObject(t, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
                }
                if (t == typeof(char)) return raw is string cs && cs.Length == 1 ? cs[0] : (char)Convert.ToInt32(raw, CultureInfo.InvariantCulture);
                if ((t == typeof(float) || t == typeof(double)) || !(raw is double))
                    return Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
                // A fractional number read into an integer field: truncated.
                return Convert.ChangeType(Math.Truncate((double)raw), t, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return dflt;
            }
        }

        static object ReadValue(JToken tok, Type t, object current, int depth, out bool ok)
        {
            ok = true;
            if (t == typeof(string))
            {
                if (tok.Type == JTokenType.Null) return "";
                if (tok.Type == JTokenType.Object || tok.Type == JTokenType.Array) { ok = false; return null; }
                if (tok.Type == JTokenType.Boolean) return (bool)tok ? "true" : "false";
                if (tok.Type == JTokenType.Float) return ((double)tok).ToString("R", CultureInfo.InvariantCulture);
                return (string)tok;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                var dflt = current ?? Activator.CreateInstance(t);
                if (tok.Type == JTokenType.Null || tok.Type == JTokenType.Object || tok.Type == JTokenType.Array) { ok = false; return null; }
                return ConvertPrimitive(tok, t, dflt);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (!(tok is JObject ro)) { ok = false; return null; }
                var id = ro["instanceID"];
                int n = id == null ? 0 : (int)ConvertPrimitive(id, typeof(int), 0);
                var found = n == 0 ? null : FindByInstanceId(n);
                return found != null && t.IsInstanceOfType(found) ? found : null;
            }
            if (t.IsArray || IsList(t))
            {
                var et = ElementType(t);
                var items = new List<object>();
                if (tok is JArray arr && depth <= MaxDepth)
                    foreach (var el in arr)
                    {
                        object fresh = DefaultElement(et);
                        var v = ReadValue(el, et, fresh, depth, out bool eok);
                        items.Add(eok ? v : fresh);
                    }
                else if (!(tok is JArray) && tok.Type != JTokenType.Null) { ok = false; return null; }
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var it in items) list.Add(it);
                return list;
            }
            // A nested serializable class or struct.
            if (tok.Type == JTokenType.Null)
                return current ?? (t.IsValueType ? Activator.CreateInstance(t) : SerializationRules.Create(t));
            if (!(tok is JObject obj)) { ok = false; return null; }
            object target = current ?? (t.IsValueType ? Activator.CreateInstance(t) : SerializationRules.Create(t));
            return ReadInto(obj, target, t, depth);
        }

        static object DefaultElement(Type et)
        {
            if (et == typeof(string)) return "";
            if (et.IsValueType) return Activator.CreateInstance(et);
            if (typeof(Object).IsAssignableFrom(et)) return null;
            return SerializationRules.Create(et);
        }

        static Object FindByInstanceId(int id)
        {
            foreach (var go in Loop.AllGameObjects)
            {
                if (go.GetInstanceID() == id) return go;
                foreach (var c in go.GetComponents<Component>())
                    if (c.GetInstanceID() == id) return c;
            }
            return null;
        }
    }
}
