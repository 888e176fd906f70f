// Part of the engine stand-in: finds and calls a script's magic methods (Awake, Start, Update ...) by reflection, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        internal sealed class Methods
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
            public MethodInfo OnApplicationPause, OnRectTransformDimensionsChange;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Methods> g_Cache = new Dictionary<Type, Methods>();

        static MethodInfo Find(Type type, string name, Type[] args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Flags, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static Methods Get(Type type)
        {
            if (!g_Cache.TryGetValue(type, out Methods m))
            {
                m = new Methods();
                if (typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    Type[] none = Type.EmptyTypes;
                    m.Awake = Find(type, "Awake", none);
                    m.OnEnable = Find(type, "OnEnable", none);
                    m.Start = Find(type, "Start", none);
                    m.Update = Find(type, "Update", none);
                    m.LateUpdate = Find(type, "LateUpdate", none);
                    m.FixedUpdate = Find(type, "FixedUpdate", none);
                    m.OnDisable = Find(type, "OnDisable", none);
                    m.OnDestroy = Find(type, "OnDestroy", none);
                    m.OnApplicationPause = Find(type, "OnApplicationPause", new[] { typeof(bool) });
                    m.OnRectTransformDimensionsChange = Find(type, "OnRectTransformDimensionsChange", none);
                }
                g_Cache[type] = m;
            }
            return m;
        }

        // Calls a magic method; like Unity, an exception is logged and the frame goes on.
        internal static object Call(Component target, MethodInfo method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                object result = method.Invoke(target, args.Length == 0 ? null : args);
                // Any magic method that returns an IEnumerator, Awake and Update included, is run
                // as a coroutine here; Unity lets Start be a coroutine but not Awake or the
                // per-frame update methods.
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static object CallByName(MonoBehaviour target, string methodName)
        {
            MethodInfo m = Find(target.GetType(), methodName, Type.EmptyTypes);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return null;
            }
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }
    }
}
