// Part of the engine stand-in: Object.Instantiate. Copies serialized fields (public or [SerializeField]) like Unity;
// references to objects inside the cloned hierarchy point to their clones, lists/arrays/[Serializable] classes are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is GameObject go)
            {
                return CloneGameObject(go, parent, worldPositionStays);
            }
            if (original is Component c)
            {
                int index = c.m_GameObject.m_Components.IndexOf(c);
                return CloneGameObject(c.m_GameObject, parent, worldPositionStays).m_Components[index];
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Object copy = (Object)NewInstance(original.GetType());
            map[original] = copy;
            CopySerialized(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneGameObject(GameObject source, Transform parent, bool worldPositionStays)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineLoop.s_CloneDepth++;
            try
            {
                root = CreateTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component)
                    {
                        CopySerialized(pair.Key, pair.Value, map, 0);
                    }
                }
                root.name = source.name + "(Clone)";
                Vector3 world = source.m_Transform.position;
                root.m_Transform.AttachTo(parent);
                if (worldPositionStays)
                {
                    root.m_Transform.position = world;
                }
            }
            finally
            {
                EngineLoop.s_CloneDepth--;
            }
            EngineLoop.ActivateTree(root);
            return root;
        }

        static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.m_Transform] = clone.m_Transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)NewInstance(c.GetType());
                clone.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CreateTree(child.m_GameObject, map).m_Transform.AttachTo(clone.m_Transform);
            }
            return clone;
        }

        static object NewInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static void CopySerialized(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsSerializedField(f))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                    }
                }
            }
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        /// <summary>
        /// Nested containers such as arrays of arrays or lists of lists pass this check here and
        /// are copied into the clone. Unity's serializer does not serialize such nested containers,
        /// so in Unity those fields would not carry over.
        /// </summary>
        static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            }
            return t.IsClass && !t.IsGenericType && !t.IsAbstract && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the clone here. Unity's inline serializer cannot store
            // null, so a null [Serializable] class field comes back as a new default instance, and
            // a null array or list comes back empty.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object clone) ? clone : obj;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth > 10)
            {
                return null;
            }
            object instance = NewInstance(t);
            CopySerialized(value, instance, map, depth + 1);
            return instance;
        }
    }
}
