/*
 * Saves any serializable object to PlayerPrefs under exactly the given key, as text that keeps the
 * runtime types of the object and of everything it holds, numbers included, so Load returns the
 * same kinds of objects that were saved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Zenrovan.Serialization
{
    /// <summary> Saves and loads objects in the player prefs </summary>
    public static class Serialize
    {
        /// <summary> Serializes every field of an object, as the binary formatter does </summary>
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized)
                        {
                            fields.Add(field);
                        }
                    }
                }
                return fields;
            }

            /// <summary> Makes objects without a parameterless constructor without calling one, as the binary formatter does </summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.DeclaringType.Name + "." + member.Name;
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        /// <summary> Writes numbers and flags with their type, so an int held as an object loads as an int </summary>
        private class PrimitiveWriter : JsonConverter
        {
            public override bool CanRead
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType.IsPrimitive;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("$type");
                writer.WriteValue(value.GetType().FullName);
                writer.WritePropertyName("$value");
                writer.WriteValue(value);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ContractResolver = new FieldResolver(),
            Converters = { new PrimitiveWriter() },
        };

        public static void Save(string key, object obj)
        {
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(obj, settings));
        }

        public static object Load(string key, object defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            return JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), settings);
        }
    }
}
