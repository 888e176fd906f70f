// Stands in for UnityEngine.ScriptableObject: a data asset; CreateInstance runs its (possibly non-public) constructor and Awake/OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            foreach (string method in new[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = type.GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                // An exception thrown by Awake or OnEnable reaches the caller wrapped in
                // TargetInvocationException, whereas Unity logs exceptions from these messages.
                m?.Invoke(so, null);
            }
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className);
                if (t != null)
                {
                    return CreateInstance(t);
                }
            }
            return null;
        }
    }
}
