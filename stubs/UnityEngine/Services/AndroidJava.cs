// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): no Java runs; every call is recorded and answers nothing (null, 0, false), except that an object-typed answer is a recording object too.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Each Call/CallStatic: the Java class (or, for a fetched object, "class.field"), method and arguments.</summary>
        internal static readonly List<(string className, string method, object[] args)> calls = new List<(string, string, object[])>();
        private readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add((className, methodName, args));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Answer<ReturnType>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>(fieldName);
        }

        private T Answer<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
        }

        internal static void Reset()
        {
            calls.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
