// Stand-in for what Unity's Instantiate does: clones a GameObject hierarchy with its components,
// copying serialized fields and pointing references inside the hierarchy at the clones. Unity is
// not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Dictionary<object, object> plain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                // Unity's Instantiate clones an object that is neither a GameObject nor a
                // Component through its serializer, so non-serialized fields start at their
                // defaults. This path instead copies every instance field of the object and of its
                // base types, and CopyObject ignores its allFields argument.
                Object copy = (Object)CopyObject(original, plain, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            EngineLoop.BeginAsset();
            try
            {
                clone = CreateShells(sourceGo, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component src && !(pair.Key is Transform)) CopyFields(src, (Component)pair.Value, map);
                }
            }
            finally
            {
                EngineLoop.EndAsset();
            }
            clone.name = sourceGo.name + "(Clone)";
            MakeScene(clone);
            EngineLoop.RegisterRoot(clone);
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            if (pos.HasValue) clone.transform.position = pos.Value;
            if (rot.HasValue) clone.transform.rotation = rot.Value;
            EngineLoop.SceneObjectCreated(clone);
            if (original is Component comp) return (Object)map[comp];
            return clone;
        }

        static void MakeScene(GameObject go)
        {
            go.isAsset = false;
            foreach (Transform c in go.transform.Children) MakeScene(c.gameObject);
        }

        static GameObject CreateShells(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            Transform st = src.transform;
            Transform t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform sr && t is RectTransform tr)
            {
                tr.anchorMin = sr.anchorMin;
                tr.anchorMax = sr.anchorMax;
                tr.pivot = sr.pivot;
                tr.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in src.ComponentList)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabled = false;
                map[c] = copy;
            }
            foreach (Transform child in st.Children)
            {
                GameObject childCopy = CreateShells(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
            }
            return go;
        }

        static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? string.Empty;
            return ns.StartsWith("UnityEngine") || ns.StartsWith("DG.") || ns.StartsWith("Spine") || ns.StartsWith("TMPro");
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engine) continue;
                    if (f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !IsSerializableType(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            if (IsEngineType(t)) return true;
            return t.IsSerializable || t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        /// <summary>
        /// As Unity's serializer does for a new component: a null serialized field of a
        /// [Serializable] class gets a new instance, a null array or list an empty one.
        /// </summary>
        internal static void InitSerializedDefaults(object target, int depth = 0)
        {
            // Defaults are filled in here only down to depth 7. Unity's serializer fills them down
            // to its limit of 10 nested levels.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                if (ft.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(ft));
                }
                else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !IsEngineType(ft)
                    && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(ft, true);
                    f.SetValue(target, value);
                    InitSerializedDefaults(value, depth + 1);
                }
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : value;
            }
            if (value is Delegate || value is Type || value is MemberInfo) return value;
            object done;
            if (!t.IsValueType && map.TryGetValue(value, out done)) return done;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[value] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (t.IsValueType) return value;
            if (IsEngineType(t) || t.IsSerializable || t.GetCustomAttribute<SerializableAttribute>() != null)
            {
                return CopyObject(value, map, false);
            }
            return value;
        }

        static object CopyObject(object value, Dictionary<object, object> map, bool allFields)
        {
            Type t = value.GetType();
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            map[value] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(value);
                    if (bt == typeof(Object) && f.FieldType == typeof(int))
                    {
                        continue;
                    }
                    f.SetValue(copy, CopyValue(v, map));
                }
            }
            return copy;
        }
    }
}
