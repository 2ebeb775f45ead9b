// Stand-in for the Unity engine's GameObject: a named node with components, active state and the
// Awake/OnEnable/OnDisable messages that activation sends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepAlive;
        internal int sceneId;
        internal Action<GameObject> onCloned;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            sceneId = Engine.activeSceneId;
            Transform t = new Transform();
            t.gameObjectValue = this;
            components.Add(t);
            if (register) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) DeactivateTree();
        }

        internal void Activate()
        {
            if (!activeSelfValue) return;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !ReferenceEquals(b.gameObjectValue, null) && !b.destroyed) b.OnActivated();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            if (!activeSelfValue) return;
            DeactivateTree();
        }

        /// <summary>Sends OnDisable to this object (active until now) and its active children.</summary>
        void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.OnDeactivated();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Deactivate();
        }

        internal void AwakeTree()
        {
            if (activeInHierarchy) Activate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AttachComponent(type, true); }

        internal Component AttachComponent(Type type, bool wake)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(Transform) ? transform : transform.ReplaceWith(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
                if (wake && activeInHierarchy) b.OnActivated();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
                if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>
        /// Parents are searched whether or not their GameObjects are active. Unity's
        /// GetComponentInParent without includeInactive returns only components on active
        /// GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentValue)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Components on inactive parents are collected too. Unity's GetComponentsInParent, with
        /// includeInactive left false, skips components on inactive GameObjects.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            for (Transform t = transform; t != null; t = t.parentValue) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>Finds an active object by name or by a path of names ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go.name == name) return go;
                if (name.Contains("/") && ReferenceEquals(go.transform.parentValue, null))
                {
                    string[] parts = name.TrimStart('/').Split('/');
                    if (go.name != parts[0]) continue;
                    Transform found = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// In this stub a tag that was never defined just finds nothing, here and in
        /// FindGameObjectsWithTag. Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy && go.tag == tag) found.Add(go);
            return found.ToArray();
        }

        /// <summary>Every live object, parents before their children.</summary>
        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in Engine.roots.ToArray())
                foreach (GameObject go in root.Walk()) yield return go;
        }

        internal IEnumerable<GameObject> Walk()
        {
            if (destroyed) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Walk()) yield return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivate();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            // Detached before the components go: the Transform is one of them.
            transform.SetParentRaw(null);
            foreach (Component c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            transform.destroyed = true;
            Engine.roots.Remove(this);
            destroyed = true;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>
        /// Nothing is reported when no component has the method. Unity's default
        /// SendMessageOptions.RequireReceiver logs an error for a message that has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.CallMessage(methodName, value);
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (GameObject go in Walk()) go.SendMessage(methodName, value);
        }
    }
}
