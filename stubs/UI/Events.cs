// Stand-in for Unity's UnityEvent system (UnityEngine.Events): runtime listeners kept and invoked in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized in Unity, so a cloned object starts without them.
        [NonSerialized] List<Delegate> calls;

        internal List<Delegate> Calls => calls ?? (calls = new List<Delegate>());
        protected void Add(Delegate call) { if (call != null) Calls.Add(call); }
        protected void Remove(Delegate call) { Calls.RemoveAll(d => d.Equals(call)); }
        // A copy, so listeners added or removed while invoking take effect from the next call.
        protected Delegate[] Snapshot() => Calls.ToArray();
        public void RemoveAllListeners() { Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}
