// Part of the Unity engine stand-in: the serializer's part. Which fields Unity serializes, the
// empty values it gives null ones on AddComponent/CreateInstance, and Instantiate's copy of a
// GameObject hierarchy with references into the clone remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> found = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializableType(f.FieldType)) found.Add(f);
                }
            }
            fields = found.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract && !typeof(UnityEventBase).IsAssignableFrom(t)) return false;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>Gives null serialized strings, lists, arrays and [Serializable] classes empty values.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(obj);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) value = NewInstance(t);
                    else continue;
                    f.SetValue(obj, value);
                }
                if (IsSerializableClass(t) && !typeof(UnityEventBase).IsAssignableFrom(t)) FillDefaults(value, depth + 1);
            }
        }

        /// <summary>Serializes source into target as Instantiate does, with the serialization callbacks.</summary>
        internal static void Copy(object source, object target, Dictionary<Object, Object> map)
        {
            ISerializationCallbackReceiver receiver = source as ISerializationCallbackReceiver;
            if (receiver != null) receiver.OnBeforeSerialize();
            CopyFields(source, target, map);
            receiver = target as ISerializationCallbackReceiver;
            if (receiver != null) receiver.OnAfterDeserialize();
        }

        /// <summary>Copies the serialized fields of source onto target, remapping references through map.</summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map, depth));
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || depth > 7) return value;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CloneValue(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            UnityEventBase evt = value as UnityEventBase;
            if (evt != null)
            {
                UnityEventBase copy = (UnityEventBase)NewInstance(t);
                copy.persistent = evt.persistent.Select(d => Remap(d, map)).ToList();
                return copy;
            }
            if (!t.IsSerializable) return value;
            object clone = t.IsValueType ? value : NewInstance(t);
            if (t.IsValueType && SerializedFields(t).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) return value;
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        private static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
        {
            Object target = d.Target as Object;
            Object mapped;
            if (target == null || !map.TryGetValue(target, out mapped)) return d;
            return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
        }
    }

    /// <summary>Object.Instantiate's work.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                ScriptableObject copy = (ScriptableObject)Engine.Create(so.GetType());
                Serializer.Copy(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                Engine.Assets.Add(copy);
                Messages.Send(copy, "Awake");
                Messages.Send(copy, "OnEnable");
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyHierarchy(source.transform, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component) Serializer.Copy(pair.Key, pair.Value, map);
            }
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
                root.MoveToScene(parent.gameObject.sceneHandle);
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent != null && worldPositionStays)
            {
                rt.position = source.transform.position;
                rt.rotation = source.transform.rotation;
            }
            foreach (Transform t in rt.SelfAndDescendants().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (!(c is Transform)) Engine.Added(c);
                }
            }
            return map[original];
        }

        private static GameObject CopyHierarchy(Transform source, Dictionary<Object, Object> map)
        {
            GameObject src = source.gameObject;
            GameObject copy = new GameObject(src.name, false);
            copy.SetActiveSilently(src.activeSelf);
            copy.tag = src.tag;
            copy.layer = src.layer;
            map[src] = copy;
            foreach (Component c in src.components)
            {
                Component cc;
                if (c is Transform)
                {
                    if (c.GetType() != typeof(Transform)) copy.AddComponent(c.GetType());
                    cc = copy.transform;
                    Transform from = (Transform)c;
                    cc.transform.localPosition = from.localPosition;
                    cc.transform.localRotation = from.localRotation;
                    cc.transform.localScale = from.localScale;
                }
                else
                {
                    cc = (Component)Engine.Create(c.GetType());
                    copy.Attach(cc);
                    if (c is Behaviour) ((Behaviour)cc).SetEnabledSilently(((Behaviour)c).enabled);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.children)
            {
                GameObject childCopy = CopyHierarchy(child, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
