// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with 0 to 2 arguments and the
// UnityAction delegates. Persistent calls are the inspector's wiring (StandIn.AddPersistentListener)
// and are copied by Instantiate; runtime listeners (AddListener) are not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();
        private readonly List<Delegate> runtime = new List<Delegate>();

        protected void Add(Delegate call)
        {
            runtime.Add(call);
        }

        protected void Remove(Delegate call)
        {
            int i = runtime.LastIndexOf(call);
            if (i >= 0) runtime.RemoveAt(i);
        }

        protected void Call(params object[] args)
        {
            foreach (Delegate d in persistent.Concat(runtime).ToList())
            {
                try
                {
                    d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Call(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { Call(arg0, arg1); }
    }
}
