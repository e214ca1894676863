// Test base: each test is a new start of the program on the engine stand-in, with its own
// PlayerPrefs folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            StandIn.Quiet = true;
            StandIn.Reset(DataPath);
            StandIn.Start(typeof(ApplicationManager).Assembly);
        }

        public virtual void Dispose()
        {
            StandIn.Reset(DataPath);
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>Adds a T to a new object, sets its fields, then wakes it, as a scene load does.</summary>
        protected static T Spawn<T>(Action<T> setup = null, string name = "Test", Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent);
            T component = go.AddComponent<T>();
            setup?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>A new asset of T with the given fields set before it wakes.</summary>
        protected static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject
        {
            return StandIn.Asset<T>(asset =>
            {
                foreach (var f in fields) Set(asset, f.field, f.value);
            });
        }

        protected static void Set(object target, string field, object value)
        {
            StandIn.SetField(target, field, value);
        }

        protected static object Get(object target, string field)
        {
            return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>An array of the owner's private serialized class, each entry's fields set from name, value pairs.</summary>
        protected static Array Entries(Type owner, string type, params object[][] entries)
        {
            Type entryType = owner.GetNestedType(type, System.Reflection.BindingFlags.NonPublic);
            Array array = Array.CreateInstance(entryType, entries.Length);
            for (int i = 0; i < entries.Length; i++)
            {
                object entry = Activator.CreateInstance(entryType, true);
                for (int f = 0; f < entries[i].Length; f += 2) Set(entry, (string)entries[i][f], entries[i][f + 1]);
                array.SetValue(entry, i);
            }
            return array;
        }

        protected static UnityEngine.Events.UnityEvent Event(UnityEngine.Events.UnityAction call)
        {
            UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
            e.AddListener(call);
            return e;
        }
    }
}
