/*
 * Holds a value of one of a fixed set of types in a form Unity can serialize. The type is kept as
 * an assembly-qualified name, plus either a serialized string or a UnityEngine.Object reference.
 * Assigning Value writes those stored fields. Reading Value returns a cached object and rebuilds
 * it from the stored fields when the cache is empty or of another type, as it is after loading.
 * SupportedTypes and IsTypeSupported define what may be stored, and SelectedTypesAttribute narrows
 * that list to chosen types.
 */
using UnityEngine;
using System;
using Zenrovan.Serialization;
using System.Collections.Generic;

namespace Zenrovan
{
    /// <summary>
    /// Generic attribute that defines which supported types are visable in the dropdown
    /// </summary>
    public class SelectedTypesAttribute : Attribute
    {
        /// <summary>
        /// Setup with specified types to select
        /// </summary>
        /// <param name="supportedTypes">The supported types reference </param>
        public SelectedTypesAttribute(params Type[] supportedTypes)
        {
            if(supportedTypes != null)
                this.supportedTypes = supportedTypes;
            else supportedTypes = DynamicValue.SupportedTypes.ToArray();

        }
        /// <summary>
        /// The supported types
        /// </summary>
        public Type[] SupportedTypes
        {
            get
            {
                // An empty or unset list means every supported type, and a fresh copy of the full
                // list is returned.
                if (supportedTypes.IsNullOrEmpty())
                    return DynamicValue.SupportedTypes.ToArray();
                return supportedTypes;
            }
        }

        /// <summary>
        /// The selected types for this instance
        /// </summary>
        private Type[] supportedTypes;
    }
    /// <summary>
    /// A wrapper class that can either have its value serialized and deserialized or its UnityEngine.Object reference gotten
    /// Allows a dynamic value to be changed within the inspector while not knowing the underlying type
    /// </summary>
    [Serializable]
    public class DynamicValue
    {
        /// <summary>
        /// Create a new dynamic value with its type and value set
        /// </summary>
        /// <param name="value">The value to set</param>
        public DynamicValue(object value)
        {
            // A null value fails at GetType with a NullReferenceException before any support check
            // runs.
            if (IsTypeSupported(value.GetType()))
            {
                storedType = value.GetType().AssemblyQualifiedName;
                Value = value;
            }
            else
            {
                // Unsupported types are rejected here rather than stored in a form that cannot be
                // restored.
                throw new Exception("Object of type " + value.GetType() + " is not supported by DynamicValue");
            }
        }
        /// <summary>
        /// The type of our value
        /// </summary>
        public Type ValueSetType
        {
            get
            {
                // With no stored type yet, Value resolves to a bool, which is false when nothing
                // is serialized.
                if (!string.IsNullOrEmpty(storedType))
                    return Type.GetType(storedType);
                else return typeof(bool); // start with bool
            }
        }
        /// <summary>
        /// The actual value of the object
        /// </summary>
        public object Value
        {
            get
            {
                // The cache is reused only when it already holds the stored type; after
                // deserialization it is null and is rebuilt here.
                if (value == null || value.GetType() != ValueSetType)
                {
                    if (typeof(UnityEngine.Object).IsAssignableFrom(ValueSetType))
                    {
                        // Unity object types are restored from the serialized reference rather
                        // than from text.
                        value = storedObjectValue;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(storedValue))
                        {
                            // With no serialized text, the value is the type's default instance,
                            // such as 0 for int.
                            value = Activator.CreateInstance(ValueSetType);
                        }
                        else
                        {
                            value = storedValue.DeserializeObject(ValueSetType);
                        }
                    }
                }
                return value;
            }
            set
            {
                this.value = value; 
                // Null takes this path too, so clearing a value records the UnityEngine.Object
                // type with an empty reference.
                if (value is UnityEngine.Object || value == null) // if the value is an object or null
                {
                    storedObjectValue = (UnityEngine.Object)value; // we store our value as a unity object
                    storedType = typeof(UnityEngine.Object).AssemblyQualifiedName; // and our type has to be object
                }
                else
                {
                    storedType = value.GetType().AssemblyQualifiedName; // otherwise we can store its type (example heirarchy wont work)
                    if (value.GetType().IsEnum) // if its a enum
                    {
                        // Enums are stored as their int value, while storedType keeps the enum
                        // type itself.
                        storedValue = Convert.ToInt32(value).SerializeObject(); // convert it to an int
                    }
                    else storedValue = value.SerializeObject(); // our serialized value
                }
            }
        }

        /// <summary>
        /// Get the supported types
        /// </summary>
        public static List<Type> SupportedTypes {
            get
            {
                // A new list is built on each access, so callers cannot change the shared set.
                List<Type> types = new List<Type>();
                types.Add(typeof(bool));
                types.Add(typeof(int));
                types.Add(typeof(float));
                types.Add(typeof(string));
                types.Add(typeof(Vector2));
                types.Add(typeof(Vector3));
                types.Add(typeof(Vector4));
                types.Add(typeof(Quaternion));
                types.Add(typeof(Color));
                // Enum and UnityEngine.Object act as base types, because IsTypeSupported also
                // accepts their subclasses.
                types.Add(typeof(Enum));
                types.Add(typeof(UnityEngine.Object));
                return types;
            }
        }
        /// <summary>
        /// Check if we support the specified type
        /// </summary>
        /// <param name="type">The type to check for</param>
        /// <returns>If it is supported</returns>
        public static bool IsTypeSupported(Type type)
        {
            for (int i = 0; i < SupportedTypes.Count; i++)
            {
                // Example: a MonoBehaviour subclass passes through the UnityEngine.Object entry,
                // while double is rejected because it neither equals nor derives from any entry.
                if (type.IsSubclassOf(SupportedTypes[i]) || SupportedTypes[i] == type)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Compare our value against another with the specified mode
        /// </summary>
        /// <param name="check">The value to check against</param>
        /// <param name="mode">How to compare</param>
        /// <returns>The result of the comparison</returns>
        public bool Compare(object check, ComparisonMode mode)
        {
            if(check == null)
            {
                // A null argument is compared with the cached value alone, and the result is true
                // only when that value is null.
                return value == null;
            }
            if (!IsTypeSupported(check.GetType()))
            {
                // Only supported argument types reach the comparison; anything else throws here.
                throw new Exception("Object of type " + check.GetType() + " is not a number type or is not supported");
            }
            // Reading Value, rather than the field, makes sure the cached object is rebuilt before
            // comparing.
            return Value.Compare(check, mode);
        }

        /// <summary>
        /// The assembly qualified name of the stored type
        /// </summary>
        [SerializeField]
        private string storedType;
        /// <summary>
        /// Our serialized value
        /// </summary>
        [SerializeField]
        private string storedValue;
        /// <summary>
        /// Our stored unity object
        /// </summary>
        [SerializeField]
        private UnityEngine.Object storedObjectValue;
        /// <summary>
        /// The dynamic value
        /// </summary>
        private object value;
    }
}
