// Stand-in for the Unity engine: UnityEvent and UnityAction (serialized and runtime listeners).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // A listener saved with the object: a method by name on the target (a GameObject or one of its
    // components, or a component), given the event's arguments, or the one fixed argument if set.
    [Serializable]
    public partial class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] private readonly List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) listeners.Add(d); }
        internal void Remove(Delegate d) { listeners.RemoveAll(x => x.Equals(d)); }
        public void RemoveAllListeners() { listeners.Clear(); }

        // Saved calls run first, then the runtime listeners as they were when Invoke began.
        internal IEnumerable<T> Call<T>(object[] args)
        {
            foreach (PersistentCall c in calls.ToArray())
            {
                if (c == null || c.target == null || string.IsNullOrEmpty(c.method)) continue;
                int n = string.IsNullOrEmpty(c.argument) ? args.Length : 1;
                // With a GameObject target, the first public method with that name and parameter
                // count is called on the object or on any of its components. In Unity, each saved
                // call names one object and method.
                IEnumerable<object> owners = c.target is GameObject g
                    ? new object[] { g }.Concat(g.GetComponents<Component>()) : new object[] { c.target };
                foreach (object o in owners)
                {
                    MethodInfo m = o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(x => x.Name == c.method && x.GetParameters().Length == n);
                    if (m == null) continue;
                    // A fixed argument is kept as a string and converted to the parameter's type
                    // on each call. Unity stores it already typed.
                    object[] a = string.IsNullOrEmpty(c.argument) ? args : new[] { Convert.ChangeType(c.argument,
                        m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, a, null);
                    break;
                }
            }
            return listeners.ToArray().Cast<T>();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (var d in Call<UnityAction>(new object[0])) d(); }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (var d in Call<UnityAction<T0>>(new object[] { arg0 })) d(arg0); }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Call<UnityAction<T0, T1>>(new object[] { arg0, arg1 })) d(arg0, arg1); }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var d in Call<UnityAction<T0, T1, T2>>(new object[] { arg0, arg1, arg2 })) d(arg0, arg1, arg2);
        }
    }
}
