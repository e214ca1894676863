/*
 * Holds a shared, asset-level context that scene components react to through OnContextChanged. The
 * context is either a single object stored by Set or a List<object> built by Add, and membership,
 * removal and clearing treat the two shapes differently. When save is on, the value is restored
 * from PlayerPrefs through Serialize on enable and written back on disable, keyed by the prefix
 * plus the asset name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Zenrovan.Notification.Status;
using Zenrovan.Variables;
using Zenrovan.Serialization;

namespace Zenrovan.Context
{
    [CreateAssetMenu(menuName = "Scriptable Object/Context Manager")]
    public class ContextManager : ScriptableObject
    {
        public object Context { get; private set; }
        [SerializeField]
        [Tooltip("If we should save the context")]
        private bool save;

        private const string PREFS_PREFIX = "StoredContext";

        public event StateChanged OnContextChanged;

        private void OnEnable()
        {
            Clear();

            if (save)
            {
                Load();
            }
        }

        private void OnDisable()
        {
            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Returns default(T) when the context is null or of another type. For example,
        /// GetContext&lt;GameObject&gt;() on a list context yields null rather than the first
        /// element.
        /// </summary>
        public T GetContext<T>()
        {
            if (Context is T)
            {
                return (T)Context;
            }

            return default(T);
        }

        public void Add(object newContext)
        {
            // A single-object context is replaced rather than appended to: with Context = objA,
            // Add(objB) leaves a one-item list holding only objB.
            if (Context == null || Context.GetType() != typeof (List<object>))
            {
                List<object> list = new List<object>();

                list.Add(newContext);

                Context = list;
            }
            else
            {
                (Context as List<object>).Add(newContext);
            }

            if (OnContextChanged != null)
            {
                OnContextChanged();
            }
        }

        public void Add(GameObject gameObject)
        {
            Add((object)gameObject);
        }

        public void Add(Transform transform)
        {
            Add((object)transform);
        }

        public void Add(Component component)
        {
            Add((object)component);
        }

        public void Add(Object obj)
        {
            Add((object)obj);
        }

        public void Add(string obj)
        {
            Add((object)obj);
        }

        public void Set(GameObject gameObject)
        {
            Set((object)gameObject);
        }

        public void Set(Transform transform)
        {
            Set((object)transform);
        }

        public void Set(Component component)
        {
            Set((object)component);
        }

        public void Set(Object obj)
        {
            Set((object)obj);
        }

        /// <summary>
        /// Overwrites whatever was there, including a list built by Add, and raises the event even
        /// when the new value equals the old one.
        /// </summary>
        public void Set(object obj)
        {
            Context = obj;

            if (OnContextChanged != null)
            {
                OnContextChanged();
            }
        }

        public void Set(string obj)
        {
            Set((object)obj);
        }

        public void Remove(object obj)
        {
            // Acts only on a list context; with a single-object context nothing is removed and no
            // event is raised.
            if (Context != null && Context.GetType() == typeof(List<object>))
            {
                (Context as List<object>).Remove(obj);

                if (OnContextChanged != null)
                {
                    OnContextChanged();
                }
            }
        }

        public void Clear()
        {
            // A list context is emptied in place, so it stays a List<object> and later Add calls
            // append to it.
            if (Context != null && Context.GetType() == typeof(List<object>))
            {
                (Context as List<object>).Clear();
            }
            else
            {
                Context = null;
            }

            if (OnContextChanged != null)
            {
                OnContextChanged();
            }
        }

        public bool IsInContext(object obj)
        {
            if (Context != null && Context.GetType() == typeof(List<object>))
            {
                List<object> list = Context as List<object>;

                return list.Contains(obj);
            }

            // Uses reference equality on object, so for a single context a different but equal
            // instance, such as another string with the same text, counts as out of context.
            return obj == Context;
        }

        private void Load()
        {
            if (PlayerPrefs.HasKey(PREFS_PREFIX + this.name))
            {
                // Runs after Clear in OnEnable, so the stored value replaces the cleared context
                // without raising OnContextChanged.
                Context = Serialize.Load(PREFS_PREFIX + this.name, null);
            }
        }

        private void Save()
        {
            // A null context writes nothing, so any value stored earlier stays in PlayerPrefs.
            if (Context == null)
            {
                return;
            }

            // List<object> is itself marked serializable, so a list context passes this check
            // whatever it holds.
            if (Context.GetType().IsSerializable)
            {
                Serialize.Save(PREFS_PREFIX + this.name, Context);
            }
            else
            {
                throw new System.Exception("Can not serialize an object of type " + Context.GetType());
            }
        }
    }

}
