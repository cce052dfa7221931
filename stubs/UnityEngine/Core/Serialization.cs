// Stand-in for the engine's serializer rules, and Instantiate's hierarchy clone built on them:
// which fields are serialized, the defaults the serializer gives to objects it creates (null
// strings become "", lists and arrays empty, [Serializable] class fields filled with instances),
// and the deep copy of serialized fields with references into the cloned hierarchy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields)) yield return f;
        }

        public static bool IsSerializedField(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        public static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }
        static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engine && t.IsValueType) return true;
            return !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable && t.Namespace != "System";
        }

        /// <summary>Fields the copy takes: the engine's own components keep all their state; scripts keep their serialized fields.</summary>
        internal static bool IsCopiedField(FieldInfo f)
            => !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized
               && (IsSerializedField(f) || f.DeclaringType.Assembly == engine || IsStandIn(f.DeclaringType));
        static bool IsStandIn(Type t) => t.Assembly.GetName().Name is "Mirror" or "Assets";

        public static void FillDefaults(object o) => Fill(o, 0);
        static void Fill(object o, int depth)
        {
            // Filling stops past depth 7, so [Serializable] objects nested deeper than eight
            // levels keep their nulls; Unity's serializer stops only at its depth limit of 10.
            if (o == null || depth > 7) return;
            foreach (var f in AllFields(o.GetType()))
            {
                if (!IsSerializedField(f)) continue;
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType) v = Activator.CreateInstance(t);
                    else if (t.IsClass && !typeof(Object).IsAssignableFrom(t)) v = Create(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (t.IsClass && t != typeof(string) && !t.IsArray && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)) Fill(v, depth + 1);
            }
        }
        internal static object Create(Type t)
            => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)SerializationRules.Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            bool held = Loop.building;
            Loop.building = true;
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                root.name = srcRoot.name + "(Clone)";
                var rt = root.transform; var st = srcRoot.transform;
                if (position.HasValue)
                {
                    rt.SetParent(parent, false);
                    rt.position = position.Value; rt.rotation = rotation.Value;
                }
                else if (parent != null && worldSpace) { rt.SetParent(parent, false); rt.position = st.position; rt.rotation = st.rotation; }
                else rt.SetParent(parent, false);
            }
            finally { Loop.building = held; }
            if (!held && root.activeInHierarchy) Loop.WakeAll(new[] { root });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform; var s = src.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            CopyFields(s, t, map, declaredOnlyBelowTransform: true);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in s)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(t, false);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool declaredOnlyBelowTransform = false)
        {
            foreach (var f in SerializationRules.AllFields(src.GetType()))
            {
                if (!SerializationRules.IsCopiedField(f)) continue;
                if (declaredOnlyBelowTransform && f.DeclaringType == typeof(Transform)) continue;
                if (f.IsInitOnly && !f.FieldType.IsValueType)
                {
                    // a readonly list or the like: refill the one the constructor made
                    var d = f.GetValue(dst) as IList; var sl = f.GetValue(src) as IList;
                    if (d != null && sl != null && !d.IsFixedSize) { d.Clear(); foreach (var e in sl) d.Add(Copy(e, map, 0)); }
                    continue;
                }
                f.SetValue(dst, Copy(f.GetValue(src), map, 0));
            }
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null field is copied as null, so a clone keeps a null string or a null
            // [Serializable] class object. Unity's Instantiate goes through its serializer and
            // gives the clone an empty string or a fresh instance instead.
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate del)
            {
                var parts = del.GetInvocationList().Select(d =>
                    d.Target != null && map.TryGetValue(d.Target, out var target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
                return Delegate.Combine(parts.ToArray());
            }
            if (depth > 10) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) copy.Add(Copy(e, map, depth + 1));
                return copy;
            }
            if (t.IsSerializable || t.Assembly == typeof(Object).Assembly || t.IsValueType)
            {
                if (t.Namespace == "System" || t.Namespace?.StartsWith("System.") == true) return v;
                var copy = t.IsValueType ? v : SerializationRules.Create(t);
                foreach (var f in SerializationRules.AllFields(t))
                    if (!f.IsStatic && !f.IsNotSerialized && (SerializationRules.IsSerializedField(f) || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        internal static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);
        public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
