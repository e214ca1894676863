// Stand-in for UnityEngine.ScriptableObject (Unity engine): CreateInstance with the serializer's
// defaults, then the asset's own fields where it is loaded or made by the host, then Awake and
// OnEnable as Unity sends them.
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
            return CreateInstance(type, null);
        }

        internal static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> fields)
        {
            ScriptableObject so = (ScriptableObject)Engine.Create(type);
            Serializer.FillDefaults(so);
            fields?.Invoke(so);
            Engine.Assets.Add(so);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }
}
