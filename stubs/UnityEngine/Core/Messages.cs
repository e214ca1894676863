// Part of the Unity engine stand-in: finds and sends Unity's messages (Awake, Update, OnEnable ...)
// by name on the most-derived type that declares them, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>The method named name that takes no argument, or one argument that accepts argType.</summary>
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(Declared).Where(m => m.Name == name).ToArray();
                found = candidates.FirstOrDefault(m => Accepts(m, argType)) ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        private static bool Accepts(MethodInfo m, Type argType)
        {
            ParameterInfo[] ps = m.GetParameters();
            return argType != null && ps.Length == 1 && (ps[0].ParameterType.IsAssignableFrom(argType) || argType == typeof(void) && !ps[0].ParameterType.IsValueType);
        }

        /// <summary>Sends a message with no argument; true when the target has it.</summary>
        internal static bool Send(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, null);
            if (m == null) return false;
            object result = Call(target, m, m.GetParameters().Length == 0 ? null : new object[] { DefaultOf(m.GetParameters()[0].ParameterType) });
            IEnumerator routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour) Coroutines.Start((MonoBehaviour)target, routine);
            return true;
        }

        /// <summary>Sends a message with one argument (or to a method that takes none).</summary>
        internal static bool Send(object target, string name, object arg, Type argType)
        {
            MethodInfo m = Find(target.GetType(), name, argType);
            if (m == null) return false;
            Call(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        /// <summary>SendMessage's rule: a value goes to a one-argument method, else the method is called bare.</summary>
        internal static bool SendWithValue(object target, string name, object value)
        {
            return Send(target, name, value, value == null ? typeof(void) : value.GetType());
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static object DefaultOf(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
    }
}
