// Stand-in for the Unity engine's UnityEvents: listeners added by code (AddListener) and those a
// scene wires (AddPersistentListener, which Instantiate copies as the engine does).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events keep scene-wired and code-added listeners in separate lists; Invoke calls a snapshot,
    /// scene-wired listeners first, RemoveAllListeners clears only code-added ones, and
    /// CopyPersistent gives a fresh event carrying just the scene-wired list.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyPersistent();
        public abstract void RemoveAllListeners();
    }

    public abstract class UnityEventOf<TAction> : UnityEventBase where TAction : Delegate
    {
        protected readonly List<TAction> persistent = new List<TAction>();
        protected readonly List<TAction> runtime = new List<TAction>();

        public void AddListener(TAction call) { runtime.Add(call); }

        /// <summary>A listener as the scene file would wire it.</summary>
        public void AddPersistentListener(TAction call) { persistent.Add(call); }

        public override void RemoveAllListeners() { runtime.Clear(); }

        protected List<TAction> Calls() { List<TAction> all = new List<TAction>(persistent); all.AddRange(runtime); return all; }

        internal override UnityEventBase CopyPersistent()
        {
            UnityEventOf<TAction> copy = (UnityEventOf<TAction>)Activator.CreateInstance(GetType());
            copy.persistent.AddRange(persistent);
            return copy;
        }
    }

    public class UnityEvent : UnityEventOf<UnityAction>
    {
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    public class UnityEvent<T0> : UnityEventOf<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventOf<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls()) a(arg0, arg1); }
    }
}
