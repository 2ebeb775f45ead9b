// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return gameObjectValue; } }

        public Transform transform { get { return gameObjectValue?.transform; } }

        public override string name { get { return gameObjectValue != null ? gameObjectValue.name : base.name; } set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; } }

        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

        public bool CompareTag(string value) { return gameObjectValue.tag == value; }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }

        public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }

        public void GetComponents<T>(List<T> results) { gameObjectValue.GetComponents(results); }

        public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren(type, includeInactive); }

        public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>() { return gameObjectValue.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName, object value = null) { gameObjectValue.SendMessage(methodName, value); }

        public void BroadcastMessage(string methodName, object value = null) { gameObjectValue.BroadcastMessage(methodName, value); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Behaviour b)
            {
                if (gameObjectValue != null && gameObjectValue.activeInHierarchy) b.OnDeactivated();
                if (b.awoken && b is MonoBehaviour mb) mb.CallMessage("OnDestroy", null);
                Engine.behaviours.Remove(b);
            }
            gameObjectValue?.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObjectValue == null || !gameObjectValue.activeInHierarchy) return;
                if (value) OnActivated(); else OnDeactivated();
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObjectValue != null && gameObjectValue.activeInHierarchy; } }

        internal void OnActivated()
        {
            if (!awoken)
            {
                awoken = true;
                (this as MonoBehaviour)?.CallMessage("Awake", null);
                if (destroyed || !gameObjectValue.activeInHierarchy) return;
            }
            if (enabledValue && !onEnableCalled)
            {
                onEnableCalled = true;
                OnEnableMessage();
            }
        }

        internal void OnDeactivated()
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                OnDisableMessage();
            }
            if (this is MonoBehaviour mb && !gameObjectValue.activeInHierarchy) mb.StopAllCoroutines();
        }

        protected internal virtual void OnEnableMessage() { (this as MonoBehaviour)?.CallMessage("OnEnable", null); }

        protected internal virtual void OnDisableMessage() { (this as MonoBehaviour)?.CallMessage("OnDisable", null); }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (messageCache)
            {
                if (messageCache.TryGetValue((type, name), out MethodInfo m)) return m;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                    if (m != null) break;
                }
                messageCache[(type, name)] = m;
                return m;
            }
        }

        internal object CallMessage(string name, object arg)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (result is IEnumerator routine) return StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            // On an inactive GameObject, Step stops the coroutine straight away, so this returns a
            // finished coroutine and reports nothing. Unity instead logs an error that the
            // coroutine couldn't be started because the game object is inactive.
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            // When no method has this name, m stays null and the Invoke on the next line throws a
            // NullReferenceException. Unity instead logs an error that the coroutine couldn't be
            // started.
            MethodInfo m = FindMethod(GetType(), methodName);
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            Coroutine c = StartCoroutine(routine);
            c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Root == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke(this, methodName, Time.time + time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.PendingInvoke(this, methodName, Time.time + time, repeatRate)); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

    }
}
