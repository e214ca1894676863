/*
 * Extension methods that the framework's components share: turning inspector objects into the
 * interfaces they implement, serializing values to text, comparing values, and small conversions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan
{
    public static class ExtensionMethods
    {
        /// <summary> Wraps a value so that it can be serialized on its own </summary>
        [Serializable]
        private class ValueWrapper<T>
        {
            public T value;
        }

        /// <summary>
        /// The object as a T: itself when it is one, else the T component of its game object
        /// </summary>
        public static T Validate<T>(this UnityEngine.Object obj)
        {
            if (obj is T)
            {
                return (T)(object)obj;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject == null && obj is Component)
            {
                gameObject = ((Component)obj).gameObject;
            }
            return gameObject != null ? gameObject.GetComponent<T>() : default(T);
        }

        /// <summary>
        /// The object as a T; the field is set to what was found, or cleared when nothing was
        /// </summary>
        public static T Validate<T>(this UnityEngine.Object obj, ref UnityEngine.Object field)
        {
            T result = obj.Validate<T>();
            field = result as UnityEngine.Object;
            return result;
        }

        /// <summary>
        /// The input source of the object; the field is set to what was found
        /// </summary>
        public static UserInput.IInput Validate(UnityEngine.Object obj, ref UnityEngine.Object field)
        {
            return obj.Validate<UserInput.IInput>(ref field);
        }

        /// <summary>
        /// Every object of the array that is or holds a T
        /// </summary>
        public static T[] Validate<T>(this UnityEngine.Object[] objects)
        {
            List<T> valid = new List<T>();
            for (int i = 0; i < objects.Length; i++)
            {
                T result = objects[i].Validate<T>();
                if (result != null)
                {
                    valid.Add(result);
                }
            }
            return valid.ToArray();
        }

        /// <summary>
        /// The object as a T, as Validate finds it
        /// </summary>
        public static T GetAs<T>(this UnityEngine.Object obj)
        {
            return obj.Validate<T>();
        }

        /// <summary>
        /// The dictionary, made when null, with each key paired to the value at its index
        /// </summary>
        public static Dictionary<TKey, TValue> Initialize<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey[] keys, TValue[] values)
        {
            if (dictionary == null)
            {
                dictionary = new Dictionary<TKey, TValue>();
            }
            for (int i = 0; i < keys.Length; i++)
            {
                dictionary[keys[i]] = values[i];
            }
            return dictionary;
        }

        /// <summary>
        /// A random value between x and y, both included
        /// </summary>
        public static float Range(this Vector2 range)
        {
            return UnityEngine.Random.Range(range.x, range.y);
        }

        /// <summary>
        /// A rectangle given in fractions of the screen, in pixels
        /// </summary>
        public static Rect PixelValues(this Rect rect)
        {
            return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        }

        /// <summary>
        /// A point or distance given in pixels, in fractions of the screen
        /// </summary>
        public static Vector2 ScreenPercentageValues(this Vector2 pixels)
        {
            return new Vector2(pixels.x / Screen.width, pixels.y / Screen.height);
        }

        /// <summary>
        /// The unit vector along the axis
        /// </summary>
        public static Vector3 ToVector3(this Axis3 axis)
        {
            switch (axis)
            {
                case Axis3.X:
                    return Vector3.right;
                case Axis3.Y:
                    return Vector3.up;
                default:
                    return Vector3.forward;
            }
        }

        /// <summary>
        /// The signed degrees to turn about the rotation's own x axis to face as the target does
        /// </summary>
        public static float SignedXAngle(this Quaternion rotation, Quaternion target)
        {
            Vector3 v = Quaternion.Inverse(rotation) * target * Vector3.up;
            return Mathf.Atan2(v.z, v.y) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// The signed degrees to turn about the rotation's own y axis to face as the target does
        /// </summary>
        public static float SignedYAngle(this Quaternion rotation, Quaternion target)
        {
            Vector3 v = Quaternion.Inverse(rotation) * target * Vector3.forward;
            return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// The signed degrees to turn about the rotation's own z axis to face as the target does
        /// </summary>
        public static float SignedZAngle(this Quaternion rotation, Quaternion target)
        {
            Vector3 v = Quaternion.Inverse(rotation) * target * Vector3.right;
            return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Swaps the two items of the array
        /// </summary>
        public static void Swap<T>(this T[] array, int a, int b)
        {
            T item = array[a];
            array[a] = array[b];
            array[b] = item;
        }

        /// <summary>
        /// The flags as bits, the first flag as the lowest bit
        /// </summary>
        public static int GetBitmask(this bool[] flags)
        {
            int bitmask = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i])
                {
                    bitmask |= 1 << i;
                }
            }
            return bitmask;
        }

        public static bool IsNullOrEmpty(this ICollection collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// If the layer is in the mask
        /// </summary>
        public static bool ContainsLayer(this LayerMask mask, int layer)
        {
            return (mask.value & (1 << layer)) != 0;
        }

        /// <summary>
        /// The force of the hit: the impulse that resolved it
        /// </summary>
        public static float GetForce(this Collision collision)
        {
            return collision.impulse.magnitude;
        }

        /// <summary>
        /// The force of the hit: the relative speed times the bodies' reduced mass, a missing
        /// body counting as immovable
        /// </summary>
        public static float GetForce(this Collision2D collision, Rigidbody2D body, Rigidbody2D other)
        {
            float mass = body && other ? body.mass * other.mass / (body.mass + other.mass) : body ? body.mass : other ? other.mass : 1f;
            return collision.relativeVelocity.magnitude * mass;
        }

        /// <summary>
        /// The angle in degrees from one direction to the other, negative when it turns left
        /// about the up axis
        /// </summary>
        public static float SignedAngle(this Vector3 from, Vector3 to)
        {
            return Vector3.SignedAngle(from, to, Vector3.up);
        }

        /// <summary>
        /// If each axis of the vector lies between min and max, both included
        /// </summary>
        public static bool IsInRange(this Vector3 value, Vector3 min, Vector3 max)
        {
            return value.x >= min.x && value.x <= max.x && value.y >= min.y && value.y <= max.y && value.z >= min.z && value.z <= max.z;
        }

        /// <summary>
        /// The T of each component's object or its parents, each found once
        /// </summary>
        public static T[] GetComponentInParents<T>(this Component[] components) where T : Component
        {
            HashSet<T> found = new HashSet<T>();
            for (int i = 0; i < components.Length; i++)
            {
                T item = components[i].GetComponentInParent<T>();
                if (item != null)
                {
                    found.Add(item);
                }
            }
            T[] result = new T[found.Count];
            found.CopyTo(result);
            return result;
        }

        /// <summary>
        /// Pushes the body away from the explosion (seen lowered by upwardsModifier), fading to
        /// nothing at the radius, as Rigidbody.AddExplosionForce does in 3D
        /// </summary>
        public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector2 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode2D mode = ForceMode2D.Force)
        {
            float distance = Vector2.Distance(body.position, explosionPosition);
            if (distance <= explosionRadius)
            {
                Vector2 direction = (body.position - (explosionPosition - Vector2.up * upwardsModifier)).normalized;
                body.AddForce(direction * explosionForce * (1f - distance / explosionRadius), mode);
            }
        }

        /// <summary>
        /// Sorts the first count items by their distance from the position, closest first or last
        /// </summary>
        public static void SortByDistanceFromPosition<T>(this T[] items, Vector3 position, bool closestFirst, int count) where T : Component
        {
            Array.Sort(items, 0, count, Comparer<T>.Create((a, b) =>
            {
                int order = (a.transform.position - position).sqrMagnitude.CompareTo((b.transform.position - position).sqrMagnitude);
                return closestFirst ? order : -order;
            }));
        }

        /// <summary>
        /// If the collection holds any of the items
        /// </summary>
        public static bool ContainsAny<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                if (collection.Contains(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The value as text, read back by DeserializeObject
        /// </summary>
        public static string SerializeObject(this object obj)
        {
            Type wrapperType = typeof(ValueWrapper<>).MakeGenericType(obj.GetType());
            object wrapper = Activator.CreateInstance(wrapperType);
            wrapperType.GetField("value").SetValue(wrapper, obj);
            return JsonUtility.ToJson(wrapper);
        }

        /// <summary>
        /// The value of the given type that SerializeObject wrote
        /// </summary>
        public static object DeserializeObject(this string data, Type type)
        {
            Type wrapperType = typeof(ValueWrapper<>).MakeGenericType(type);
            return wrapperType.GetField("value").GetValue(JsonUtility.FromJson(data, wrapperType));
        }

        /// <summary>
        /// Compares two values: numbers by value, anything else by equality or its own ordering
        /// </summary>
        public static bool Compare(this object a, object b, ComparisonMode mode)
        {
            int order;
            if (IsNumber(a) && IsNumber(b))
            {
                order = Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            }
            else if (mode == ComparisonMode.EQUALS)
            {
                return a.Equals(b);
            }
            else if (a is IComparable && a.GetType() == b.GetType())
            {
                order = ((IComparable)a).CompareTo(b);
            }
            else
            {
                return false;
            }
            switch (mode)
            {
                case ComparisonMode.GREATER_THAN:
                    return order > 0;
                case ComparisonMode.LESS_THAN:
                    return order < 0;
                default:
                    return order == 0;
            }
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is float || value is double || value is long || value is short || value is byte;
        }

        /// <summary>
        /// If the object is a T, given out as one
        /// </summary>
        public static bool TryCast<T>(this object obj, out T result)
        {
            result = obj is T ? (T)obj : default(T);
            return obj is T;
        }

        /// <summary>
        /// The names from below the root down to the transform, as Transform.Find takes them
        /// </summary>
        public static string GetPath(this Transform transform, Transform root)
        {
            if (transform == root)
            {
                return "";
            }
            string path = transform.name;
            for (Transform parent = transform.parent; parent != null && parent != root; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// The screen orientation that matches the device orientation, or the current one when the
        /// device lies flat or is unknown
        /// </summary>
        public static ScreenOrientation ToScreenOrientation(this DeviceOrientation orientation)
        {
            switch (orientation)
            {
                case DeviceOrientation.Portrait:
                    return ScreenOrientation.Portrait;
                case DeviceOrientation.PortraitUpsideDown:
                    return ScreenOrientation.PortraitUpsideDown;
                case DeviceOrientation.LandscapeLeft:
                    return ScreenOrientation.LandscapeLeft;
                case DeviceOrientation.LandscapeRight:
                    return ScreenOrientation.LandscapeRight;
                default:
                    return Screen.orientation;
            }
        }
    }
}
